/*
 * Gathers small static helpers: a text listing of licenses, the activation-code prompt, a count of
 * non-evaluation licenses, console error output, message decoration, and a message box that finds
 * its own owner window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torlalor.LicenseConfigurationTool.CommandLine;
using Torlalor.LicenseConfigurationTool.CommandLine.Properties;
using Torlalor.LicenseConfigurationTool.LCTModelWrapper;
using Torlalor.LicenseConfigurationTool.LCTObjects;

namespace Torlalor.LicenseConfigurationTool
{
    public static class LicenseHelper
    {
        /// <summary>
        /// A line a license: product, fulfillment id, quantity and expiry date.
        /// </summary>
        public static string FormattedActiveLicenseMessage(ICollection<FulfillmentInformationObject> licenses)
        {
            // Example: product "Product ABC", id F-ABC, quantity 3, expiring 2030-05-01 gives
            // "Product ABC F-ABC 3 2030-05-01". An empty collection gives an empty string.
            return string.Join(Environment.NewLine, licenses.Select(license => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
                license.ProductName, license.FulfillmentId, license.CurrentQuantity, license.ExpirationDate.ToString(License.InformationDateFormat, CultureInfo.InvariantCulture))));
        }

        public static bool PromptForActivationCode(UINotifications notification, IModel model)
        {
            // When offline the user is never asked and the answer is false. The resource name is
            // passed, not its text.
            return GlobalSettings.Settings.IsOnline && notification.ShowYesNoMessage(nameof(Resources.clui_promptActivationCode));
        }

        public static int GetNonEvalLicenseCount(IModel model)
        {
            // Reads the store through the model on every call.
            return model.GetActiveLicenses(0).Count(license => !license.IsEval);
        }
    }

    public static class UIMessages
    {
        public static void DisplayMessage(Exception exception, string operation)
        {
            Console.Error.WriteLine("{0}: {1}", operation, exception.Message);
        }
    }

    public static class LCUCUtilities
    {
        public static string AddDecoration(string message)
        {
            // A blank line separates the message from the decoration.
            return message + Environment.NewLine + Environment.NewLine + Resources.clui_decoration;
        }
    }

    public static class MessageBoxWrapper
    {
        public static MessageBoxResult ShowMessageBox(Window owner, string message, string title, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult, UIElement element)
        {
            // An owner passed in wins. Otherwise the window holding element is used, and with
            // neither the box has no owner.
            owner = owner ?? (element == null ? null : Window.GetWindow(element));
            return owner == null ? MessageBox.Show(message, title, buttons, icon, defaultResult)
                                 : MessageBox.Show(owner, message, title, buttons, icon, defaultResult);
        }
    }
}
