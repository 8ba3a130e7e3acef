using System;
using System.Windows;

namespace TubecastUI
{
    public static class MyMessageBox
    {
        /// <summary>
        /// Shows the text with an OK button; call it on the UI thread.
        /// </summary>
        public static MessageBoxResult Show(String pText)
        {
            return MessageBox.Show(pText);
        }
    }
}
