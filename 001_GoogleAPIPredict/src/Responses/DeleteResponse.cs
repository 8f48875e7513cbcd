/*
 * The result of a delete, carrying only the base success, status and exception fields.
 */
namespace Google.API.Predict.Responses
{
    public class DeleteResponse: BaseResponse
    {
        // No data
    }
}
