/*
 * Declares an internal Model class that has no members beyond an empty constructor.
 */
namespace Google.API.Predict
{
	internal class Model
	{
		public Model()
		{
		}
	}
}
