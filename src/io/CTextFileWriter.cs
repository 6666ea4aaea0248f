/*
 * Writes text to a file under Application.dataPath through one auto-flushed StreamWriter.
 * openFromFile reuses the open writer when the path is unchanged, and otherwise closes it and
 * opens a new one. The write methods do nothing while no writer is open.
 */
using System;
using System.IO;
using System.Text;

namespace io
{
    public class CTextFileWriter
    {
        FileInfo mpInfo = null;
        StreamWriter mpWriter = null;

        //-----------------
        static public CTextFileWriter create()
        {
            return new CTextFileWriter();
        }

        static public CTextFileWriter createFromFile(string _szPathFileName, bool _bAppend, Encoding _pEc = null)
        {
            return new CTextFileWriter(_szPathFileName, _bAppend, _pEc);
        }

        protected CTextFileWriter() { }

        protected CTextFileWriter(string _szPathFileName, bool _bAppend, Encoding _pEc = null)
        {
            openFromFile(_szPathFileName, _bAppend, _pEc);
        }

        ~CTextFileWriter() { if (null != mpWriter) { mpWriter.Close(); } }

        //-------------------------

        public string PathFileName
        {
            // Empty when no file is open, because close clears the file info along with the
            // writer.
            get { return (null == mpInfo) ? string.Empty : mpInfo.FullName; }
        }

        public UInt64 FileSize
        {
            get
            {
                return (UInt64)((mpInfo == null) ? 0 : mpInfo.Length);
            }
        }

        //---------------------------

        public bool openFromFile(string _szPathFileName, bool _bAppend, Encoding _pEc = null)
        {
            if (CUtilStr.isBadString(_szPathFileName))
            {
                close();
                return false;
            }

            _szPathFileName = CUtilStr.fMakeFullPathFileName(_szPathFileName);
            // Reopening the same full path keeps the current writer and its encoding. Without
            // append the file is truncated, and writing always continues at the end.
            if (null != mpInfo && null != mpWriter)
            {
                if (_szPathFileName == mpInfo.FullName)
                {
                    if (!_bAppend) { mpWriter.BaseStream.SetLength(0); }
                    mpWriter.BaseStream.Seek(0, SeekOrigin.End);
                    return true;
                }

                close();
            }

            if (null == _pEc) { _pEc = Encoding.Default; }
            
            mpInfo = new FileInfo(_szPathFileName);
            // Any exception is swallowed here; the null check below turns it into a false result
            // and keeps no file info.
            try
            {
                mpWriter = new System.IO.StreamWriter(mpInfo.FullName, _bAppend, _pEc);
            }
            catch (System.Exception)
            {
                ; // silent.
            }

            if (null == mpWriter)
            {
                mpInfo = null;
                mpWriter = null;
                return false;
            }

            // AutoFlush sends every write through to the file at once instead of holding it in the
            // writer's buffer.
            mpWriter.AutoFlush = true;
            return true;
        }

        public void close()
        {
            if (null != mpWriter)
            {
                mpWriter.Close();
                mpWriter.Dispose();

                mpWriter = null;
                mpInfo = null;
            }
        }

        /// <summary>
        /// Writes the text without a line terminator; writeText adds one.
        /// </summary>
        public void appendText(string _szText)
        {
            if (null == mpWriter) { return; }
            mpWriter.Write(_szText);
        }

        public void writeText(string _szText)
        {
            if (null == mpWriter) { return; }
            mpWriter.WriteLine(_szText);
        }

        /// <summary>
        /// Formats with string.Format, which throws on a malformed format string, then writes the
        /// result as a line.
        /// </summary>
        public void writeText(string _szFormat, params object[] _pArgs)
        {
            writeText(string.Format(_szFormat, _pArgs));
        }

    };
}
