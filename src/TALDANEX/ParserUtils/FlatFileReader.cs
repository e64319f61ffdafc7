#region File header

// ABSTRACT
// Utility class to provide facility for parsing a flat file one line 
// at a time.

#endregion File header

#region namespaces

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

#endregion namespaces

namespace TALDANEX.ParserUtils
{
    /// <summary>
    /// Utility class to provide facility for parsing a flat file one line
    /// at a time.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
        Justification = "Assumed safe.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Assumed safe")]
    public class FlatFileReader
    {
        #region Private Fields

        /// <summary>
        /// The reader.
        /// </summary>
        private StreamReader _reader;

        /// <summary>
        /// The current line number.
        /// </summary>
        private int _currentLineNumber;

        /// <summary>
        /// The current line.
        /// </summary>
        private string _currentLine;

        /// <summary>
        /// Provide a buffer to work with.
        /// </summary>
        private char[] _buffer;

        /// <summary>
        /// The length of the record.
        /// </summary>
        private int _recordLength;

        /// <summary>
        /// Have we been disposed?
        /// </summary>
        private bool _disposed;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FlatFileReader"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="encoding">The encoding.</param>
        public FlatFileReader(string path, Encoding encoding)
        {
            // Leaves _recordLength at zero, so ParseLine reads by line.
            _reader = new StreamReader(path, encoding);
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FlatFileReader"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="encoding">The encoding.</param>
        /// <param name="recordLength">Length of the record.</param>
        public FlatFileReader(string path, Encoding encoding, int recordLength)
        {
            // A record length of zero selects line mode. Any other value reads fixed blocks of
            // that many characters.
            _recordLength = recordLength;
            _reader = new StreamReader(path, encoding);
        }

        /// <summary>
        /// Finalizes an instance of the
        /// <see cref="FlatFileReader"/> class.
        /// </summary>
        ~FlatFileReader()
        {
            // Called from the finalizer, Dispose leaves _reader alone because it may already have
            // been finalized.
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose pattern.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> we're disposing.</param>
        private void Dispose(bool disposing)
        {
            // _disposed makes repeated Dispose calls harmless.
            if (!_disposed)
            {
                if (disposing)
                {
                    _reader.Dispose();
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// Gets the current line number.
        /// </summary>
        /// <value>The current line number.</value>
        public int CurrentLineNumber
        {
            get
            {
                return _currentLineNumber;
            }
        }

        /// <summary>
        /// Gets the current line.
        /// </summary>
        /// <value>The current line.</value>
        public string CurrentLine
        {
            get
            {
                return _currentLine;
            }
        }

        /// <summary>
        /// Parses the next line.
        /// </summary>
        /// <exception cref="IOException">If file cannot be read.</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "Lost scope before dispose, but no OoM Ex likely risk here.")]
        public virtual bool ParseLine()
        {
            do
            {
                if (_recordLength == 0)
                {
                    // It's a text only file
                    _currentLine = _reader.ReadLine();
                }
                else
                {
                    // We have to specify the length of the line. The file may have some sort 
                    // of separator between the lines or not. This method supports both.
                    _buffer = new char[_recordLength];
                    // Characters are taken verbatim, so any separator between records must be
                    // counted in recordLength and will appear in CurrentLine. A last record that
                    // is cut short keeps only the characters read; nothing read is the end.
                    int read = _reader.Read(_buffer, 0, _recordLength);
                    _currentLine = read == 0 ? null : new string(_buffer, 0, read);
                }

                // If no more lines, close the file and return false: in both modes only the end of
                // the file (null) ends it, so an empty line is passed over by the loop below.
                if (_currentLine == null)
                {
                    // The reader is closed on reaching the end, so a later call to ParseLine
                    // throws ObjectDisposedException.
                    _reader.Close();

                    _currentLine = string.Empty;

                    return false;
                }

                // Counts every record read before the end, so CurrentLineNumber is 1 after the
                // first successful call.
                _currentLineNumber++;
            } while (_currentLine.Length <= 0);

            return true;
        }
    }
}
