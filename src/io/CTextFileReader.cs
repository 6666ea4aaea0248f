/*
 * Reads text line by line, from a file or from an in-memory string, through one StreamReader.
 * Instances come from the static factories, and opening closes any previous reader first. readText
 * returns false with an empty string at the end of input or when nothing is open. Position,
 * FileSize and PathFileName expose the stream offset and the FileInfo built for the file, and the
 * seeks discard buffered data so later reads start at the new offset.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

namespace io {
    public class CTextFileReader
    {
        string mSzPathFile = string.Empty;
        FileInfo mpInfo;
        StreamReader mpReader;

        //-----------------
        static public CTextFileReader create()
        {
            return new CTextFileReader();
        }

        static public CTextFileReader createFromFile(string _szPathFileName=null, Encoding _pEc=null)
        {
            return new CTextFileReader(_szPathFileName, _pEc);
        }

        /// <summary>
        /// The reader is returned whether or not opening succeeded; empty text or a failed open
        /// yields a reader whose isValid is false.
        /// </summary>
        static public CTextFileReader createFromText(string _szText, Encoding _pEc = null, string _szPathFile = null)
        {

            CTextFileReader reader = new CTextFileReader();
            reader.setPathFile(_szPathFile);
            if (false == CUtilStr.isBadString(_szText)
                && reader.openFromText(_szText, _pEc))
            {
                return reader;
            }

            return reader;
        }

        protected CTextFileReader()
        {
        }

        protected CTextFileReader(string _szPathFileName, Encoding _pEc = null)
        {
            openFromFile(_szPathFileName, _pEc);
        }

        ~CTextFileReader()
        {
            if (null != mpReader) { mpReader.Close(); }
        }
    
        //-------------------------

        public long Position
        {
            get 
            {
                // This is the underlying stream's offset, which can run ahead of the lines read
                // because StreamReader buffers its input.
                return (null == mpReader) ? 0 : mpReader.BaseStream.Position;
            }
        }

        public string PathFileName
        {
            get 
            {
                // Falls back to the name given to setPathFile when no file is open, as for readers
                // made from text.
                return (null == mpInfo) ? mSzPathFile : mpInfo.FullName;
            }
        }

        public UInt64 FileSize
        {
            get
            {
                return (UInt64)((mpInfo == null) ? 0 : mpInfo.Length);
            }
        }

        //---------------------------

        public bool isEof()
        {
            return (null == mpReader) ? true : mpReader.EndOfStream;
        }

        public bool isValid()
        {
            return null != mpReader;
        }

        public void setPathFile(string _szPathFile)
        {
            mSzPathFile = _szPathFile;
        }

        /// <summary>
        /// Requires an open reader. Discarding the buffered data keeps ReadLine from returning text
        /// that was buffered before the seek.
        /// </summary>
        public void seekToBegin(long _iPos = 0)
        {
            mpReader.BaseStream.Seek(_iPos, SeekOrigin.Begin);
            mpReader.DiscardBufferedData();
        }

        public void seekToEnd()
        {
            mpReader.BaseStream.Seek(0, SeekOrigin.End);
            mpReader.DiscardBufferedData();
        }

        //--------------------------------

        public bool openFromFile(string _szPathFileName, Encoding _pEc = null)
        {
            string szOrigiginName = _szPathFileName;
            close();

            if (CUtilStr.isBadString(_szPathFileName))
            {
                return false;
            }
			
			//File Path
			_szPathFileName = CUtilStr.fMakeFullPathFileName(_szPathFileName);
            // The FileInfo uses the path with Application.dataPath in front and is reused when the
            // full name matches, while the stream is opened with the name exactly as passed.
            if (null == mpInfo || mpInfo.FullName != _szPathFileName)
            {
                mpInfo = new FileInfo(_szPathFileName);
            }

            try
            {
                // Without an encoding, File.OpenText is used. Any exception leaves the reader
                // closed and returns false.
                mpReader = (null == _pEc) ? File.OpenText(szOrigiginName) : new StreamReader(szOrigiginName, _pEc);  //silent
            }
            catch (System.Exception)
            {
                mpInfo = null;
                mpReader = null;
                return false;
            }

            return true;
        }

        public bool openFromText(string _szText, Encoding _pEc = null)
        {
            close();

            if (CUtilStr.isBadString(_szText))
            {
                return false;
            }

            // The text is encoded with the given encoding, or Encoding.Default when none is given,
            // and read back through a memory stream with the same encoding.
            if (null == _pEc)
            {
                _pEc = System.Text.Encoding.Default;
            }
            byte[] kpByte = _pEc.GetBytes(_szText);

            MemoryStream pStream = new MemoryStream(kpByte);

            try
            {
                mpReader = new StreamReader(pStream, _pEc);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public void close()
        {
            if (null != mpReader)
            {
                mpReader.Close();
                mpReader = null;
            }
        }

        public void skipLine()
        {
            mpReader.ReadLine();
        }

        /// <summary>
        /// An open reader at the end of input also yields false with an empty string, so callers
        /// can loop until false.
        /// </summary>
        public bool readText(out string _szText)
        {
            if (null == mpReader)
            {
                _szText = string.Empty;
                return false;
            }

            _szText = mpReader.ReadLine();
            if (null != _szText)
            {
                return true;
            }

            _szText = string.Empty;
            return false;
        }

    };


    
}
