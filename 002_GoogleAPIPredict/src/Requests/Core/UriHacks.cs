using System;
using System.Reflection;

namespace Google.API.Predict.Requests.Core
{
    /// <summary>
    /// Works around <see cref="Uri"/> parsing that would turn the encoded slash ("%2F") between bucket and data into a '/', which addresses a different resource.
    /// </summary>
    internal static class UriHacks
    {
        /// <summary>
        /// Clears the UnEscapeDotsAndSlashes flag of the <see cref="UriParser"/> that the supplied <see cref="Uri"/> uses, so that escaped dots and slashes in its path are sent as given.
        /// </summary>
        /// <param name="uri">The <see cref="Uri"/> whose parser is changed.</param>
        internal static void LeaveDotsAndSlashesEscaped(Uri uri)
        {
            const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

            // The parser and its flags are private to System.Uri, so they are reached by reflection.
            var parser = typeof(Uri).GetField("_syntax", Instance).GetValue(uri);
            var flagsField = typeof(UriParser).GetField("_flags", Instance);

            long flags = Convert.ToInt64(flagsField.GetValue(parser));
            long unEscape = Convert.ToInt64(Enum.Parse(flagsField.FieldType, "UnEscapeDotsAndSlashes"));

            flagsField.SetValue(parser, Enum.ToObject(flagsField.FieldType, flags & ~unEscape));
        }
    }
}
