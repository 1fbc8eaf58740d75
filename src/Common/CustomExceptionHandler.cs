using System.Threading;
using System.Windows.Forms;

namespace Common
{
    public static class CustomExceptionHandler
    {
        /// <summary>
        /// Shows the exception's message to the user.
        /// </summary>
        public static void OnThreadException(object sender, ThreadExceptionEventArgs t)
        {
            MessageBox.Show(t.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
