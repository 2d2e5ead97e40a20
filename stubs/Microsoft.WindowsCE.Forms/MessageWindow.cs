// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms, which no registry serves.
// It holds only the members the libraries call: a window that receives messages and a message
// that carries its number. Nothing here creates a native window or delivers messages.
namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public int Msg;
    }

    public class MessageWindow
    {
        protected virtual void WndProc(ref Message m)
        {
        }
    }
}
