/*
 * Collects browsing error texts in a static set and shows them together as one error message. The
 * overloads turn error codes, enum values and exceptions into localized or raw text before adding
 * them. Because the set removes duplicates, an error raised many times is listed once.
 * DisplayAllErrorMessages joins the texts with new lines, passes them to RootController with 7 and
 * the Error type, and then empties the set.
 */
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public static class BrowsingErrorMessage
    {
        /// <summary>
        /// Static, so messages from every caller build up until they are displayed or cleared.
        /// </summary>
        private static readonly HashSet<string> ErrorMessages = new HashSet<string>();

        public static void DisplayAllErrorMessages()
        {
            if (!ErrorMessages.Any())
            {
                return;
            }

            RootController.Instance.DisplayMessage(string.Join(Environment.NewLine, ErrorMessages.ToArray()), 7, StatusMessageType.Error);
            ErrorMessages.Clear();
        }

        public static void ClearErrorMessages()
        {
            ErrorMessages.Clear();
        }

        public static void PrepareErrorMessageIfNeeded(int errorCode)
        {
            // Known codes go through the enum overload for a localized text. Unknown codes get the
            // generic text with the number appended, for example "<generic text> (42)".
            if (Enum.IsDefined(typeof(BrowsingError), errorCode))
            {
                PrepareErrorMessageIfNeeded((BrowsingError)errorCode);
            }
            else
            {
                var errorMessage = string.Format(LocalizationComponent.TranslateText("BrowsingError.Unknow") + " ({0})", errorCode);
                ErrorMessages.Add(errorMessage);
            }
        }

        public static void PrepareErrorMessageIfNeeded(BrowsingError answer)
        {
            // The localization key is "BrowsingError." followed by the enum name. A value outside
            // the enum produces its number instead of a name.
            var errorMessage = LocalizationComponent.TranslateText("BrowsingError." + answer);
            ErrorMessages.Add(errorMessage);
        }

        public static void PrepareErrorMessageIfNeeded(Win32Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            // Line breaks at either end are removed, so the joined message has no blank lines.
            ErrorMessages.Add(exception.Message.Trim('\r', '\n'));
        }

        public static void PrepareErrorMessageIfNeeded(Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            // Checked in order: Win32Exception first, then BrowsingException, then the generic
            // fallback.
            var win32 = exception as Win32Exception;
            if (win32 != null)
            {
                PrepareErrorMessageIfNeeded(win32);
                return;
            }

            var browsingException = exception as BrowsingException;
            if (browsingException != null)
            {
                PrepareErrorMessageIfNeeded(browsingException.BrowsingError);
                return;
            }

            // default fallback
            var errorMessage = string.Format(LocalizationComponent.TranslateText("BrowsingError.Unknow") + " ({0})", exception);
            // Formats the exception object itself, so its full ToString text, not only Message, is
            // added.
            ErrorMessages.Add(errorMessage);
        }
    }
}
