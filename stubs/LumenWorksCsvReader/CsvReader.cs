// Stand-in for the LumenWorks CSV reader (not served): the members 023's scan readers call. It reads RFC 4180 CSV
// (comma separated, double-quoted fields with "" for a quote, line breaks inside quotes) from a TextReader, record by record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly TextReader _reader;
        private readonly bool _hasHeaders;
        private string[] _headers;
        private string[] _current = new string[0];
        private bool _started;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
            _hasHeaders = hasHeaders;
        }

        /// <summary>The number of fields of the header record (or of the first record when there are no headers).</summary>
        public int FieldCount
        {
            get { EnsureStarted(); return _headers != null ? _headers.Length : _current.Length; }
        }

        /// <summary>The header names; empty when the reader was made without headers.</summary>
        public string[] GetFieldHeaders()
        {
            EnsureStarted();
            return _headers == null ? new string[0] : (string[])_headers.Clone();
        }

        /// <summary>Moves to the next data record; false at the end of the input.</summary>
        public bool ReadNextRecord()
        {
            EnsureStarted();
            if (_pending != null)
            {
                _current = _pending;
                _pending = null;
                return true;
            }
            string[] record = ReadRecord();
            if (record == null)
                return false;
            _current = record;
            return true;
        }

        /// <summary>The field of the current record; "" for a field the record lacks.</summary>
        public string this[int field]
        {
            get
            {
                if (field < 0)
                    throw new ArgumentOutOfRangeException(nameof(field));
                return field < _current.Length ? _current[field] : "";
            }
        }

        private string[] _pending;

        private void EnsureStarted()
        {
            if (_started)
                return;
            _started = true;
            string[] first = ReadRecord();
            if (_hasHeaders)
                _headers = first ?? new string[0];
            else
                _pending = first;
        }

        private string[] ReadRecord()
        {
            int c = _reader.Peek();
            if (c < 0)
                return null;
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            while (true)
            {
                c = _reader.Read();
                if (c < 0)
                {
                    fields.Add(field.ToString());
                    return fields.ToArray();
                }
                char ch = (char)c;
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (_reader.Peek() == '"') { _reader.Read(); field.Append('"'); }
                        else quoted = false;
                    }
                    else field.Append(ch);
                }
                else if (ch == '"') quoted = true;
                else if (ch == ',') { fields.Add(field.ToString()); field.Clear(); }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && _reader.Peek() == '\n') _reader.Read();
                    fields.Add(field.ToString());
                    return fields.ToArray();
                }
                else field.Append(ch);
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
