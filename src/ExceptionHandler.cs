using System;
using System.Windows;

namespace Free_Programming_Books.Design
{
    /// <summary>
    /// Where every catch of the program ends.
    /// </summary>
    public static class ExceptionHandler
    {
        /// <param name="exception">What went wrong.</param>
        /// <param name="showMessage">Tells the user; false where the caller has shown its own message.</param>
        /// <param name="sendReport">Reports the exception through GAHandler.</param>
        /// <param name="details">What the caller was working on, e.g. the book.</param>
        public static void HandleException(Exception exception, bool showMessage, bool sendReport, string details)
        {
            if (showMessage)
            {
                MessageBox.Show("Something goes wrong. Please try again.\n" + exception.Message, "Oops", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            if (sendReport)
            {
                GAHandler.sendEventRequest("Exception", exception.GetType().FullName, exception.Message, details, "1");
            }
        }
    }
}
