/*
 * Sends text written through a TextWriter into a WPF TextBox, queuing every update on the box's
 * Dispatcher with BeginInvoke so that writer calls on any thread return without waiting for the UI
 * thread. ConsoleWriterStream wraps a TextWriter as a write-only Stream: it decodes each byte
 * range to a string and hands it on, so a byte-based producer can feed a ConsoleWriter. Updates
 * are asynchronous, so text shows up only after the dispatcher runs the queued operations.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// Console redirects
    /// </summary>
    internal sealed class ConsoleWriter : TextWriter
    {
        /// <summary>
        /// Target box, assigned once in the constructor and released in Dispose; the writer must
        /// not be used after Dispose.
        /// </summary>
        private TextBox _textBox;

        internal ConsoleWriter(TextBox textBox)
        {
            this._textBox = textBox;
        }

        public override Encoding Encoding => Encoding.Default;

        public override void Write(string value)
        {
            // BeginInvoke passes value as the single argument to the update method and returns at
            // once.
            this._textBox.Dispatcher.BeginInvoke(new UiSwitcherFromIoRedirects(this.UpdateUiFromDispatcherForWrite), value);
        }

        public override void Write(char value)
        {
            // Each char goes through the string overload, so every character becomes its own
            // dispatcher operation.
            this.Write(value.ToString());
        }

        private void UpdateUiFromDispatcherForWrite(string value)
        {
            // Removes every "\n" before appending, e.g. "a\nb" is appended as "ab"; the NewLine
            // text queued by the WriteLine path goes through the same replacement.
            this._textBox.AppendText(value.Replace("\n", ""));
        }

        private void UpdateUiFromDispatherForWriteline(string value)
        {
            // The value and NewLine are not appended here but queued as two further dispatcher
            // operations, so they run after this method returns, and so after the ScrollToEnd call
            // below.
            this.Write(value);
            this.Write(this.NewLine);
            this._textBox.ScrollToEnd();
        }

        public override void WriteLine(string value)
        {
            this._textBox.Dispatcher.BeginInvoke(new UiSwitcherFromIoRedirects(this.UpdateUiFromDispatherForWriteline), value);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Dropping the reference after base disposal lets the TextBox be collected even while
            // the writer itself is still referenced.
            this._textBox = null;
        }

        /// <summary>
        /// Matches the string signature of both update methods so either can be handed to
        /// BeginInvoke.
        /// </summary>
        private delegate void UiSwitcherFromIoRedirects(string value);
    }

    /// <summary>
    /// Adapts a byte stream to a TextWriter. Only Write and Flush (which IronPython calls after
    /// each write) are implemented; every other member throws NotImplementedException.
    /// </summary>
    internal class ConsoleWriterStream : Stream
    {
        private TextWriter Writer;

        public ConsoleWriterStream(TextWriter writer)
        {
            Writer = writer;
        }

        #region Stream Implementation
        public override bool CanRead
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CanSeek
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CanWrite
        {
            get { throw new NotImplementedException(); }
        }

        public override void Flush()
        {
            Writer.Flush();
        }

        public override long Length
        {
            get { throw new NotImplementedException(); }
        }

        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Decodes only the bytes from offset to offset + count with Encoding.Default, e.g.
            // count 0 forwards an empty string; each call is decoded on its own.
            Writer.Write(System.Text.Encoding.Default.GetString(buffer, offset, count));
        }
        #endregion
    }
}
