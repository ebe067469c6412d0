/*
 * Holds German user-facing error texts as public static strings, with embedded newlines separating
 * problem and advice.
 */
namespace Solmevex.Resources { public static class Constants {

        #region PUBLIC STRING FIELDS

        /// <summary>
        /// General fatal-error text asking the user to inform their administrator.
        /// </summary>
        public static string ErrorGeneralMessage =
        "Es ist ein schwerer Fehler aufgetreten.\nBitte informieren Sie Ihren zuständigen Administrator.";

        /// <summary>
        /// Text for input that is neither income nor expense, so evaluation failed.
        /// </summary>
        public static string ErrorInputNotIPTypeMessage =
            "Wert ist nicht vom Typ Einnahme oder Ausgabe.\nKonnte Auswertung nicht durchführen.";

        #endregion PUBLIC STRING FIELDS

    }}
