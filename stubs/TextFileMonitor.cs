// Stand-in for the maker's CALLAREL_Operations.UI library, which cannot be had: a background worker that
// shows in a text box what a file holds and whatever is appended to it later.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Talrilia.CALLAREL_Operations.UI
{
    public class TextFileMonitor
    {
        private const int PollInterval = 200;
        private Thread _worker;
        private volatile bool _stop;

        public string FilePath { get; set; }

        public TextBox OutputTextBox { get; set; }

        /// <param name="startPosition">the offset in the file from which its content is shown</param>
        public void StartWorker(int startPosition)
        {
            _stop = false;
            _worker = new Thread(() => Watch(startPosition));
            _worker.IsBackground = true;
            _worker.Start();
        }

        /// <summary>
        /// Asks the worker to end and waits for it at most the given milliseconds.
        /// </summary>
        public void StopWorker(int wait)
        {
            _stop = true;
            if (_worker != null)
            {
                _worker.Join(wait);
            }
        }

        private void Watch(long position)
        {
            while (!_stop)
            {
                TextBox textBox = OutputTextBox;
                if (textBox != null && textBox.IsHandleCreated && File.Exists(FilePath))
                {
                    try
                    {
                        Append(textBox, ref position);
                    }
                    catch (IOException)
                    {
                        // The file was removed or locked between two looks; the next look tries again.
                    }
                }
                Thread.Sleep(PollInterval);
            }
        }

        private void Append(TextBox textBox, ref long position)
        {
            using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                if (stream.Length > position)
                {
                    stream.Position = position;
                    byte[] buffer = new byte[stream.Length - position];
                    int read = stream.Read(buffer, 0, buffer.Length);
                    position += read;
                    string text = Encoding.UTF8.GetString(buffer, 0, read);
                    textBox.BeginInvoke((MethodInvoker)delegate
                    {
                        if (!textBox.IsDisposed) textBox.AppendText(text);
                    });
                }
            }
        }
    }
}
