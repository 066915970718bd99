/*
 * An immutable range over a string, given as a non-negative start and length, with an inclusive
 * Last index and helpers to extract or replace that part of a text.
 */
using System;


namespace Mivotor.Common.Controls
{
    public struct StringRange
    {
        readonly int m_Start;
        readonly int m_Length;

        /// <summary>
        /// A negative start or length throws ArgumentException. The default struct value is the
        /// empty range at 0.
        /// </summary>
        public StringRange(int start, int length)
        {
            if (start < 0)
            {
                throw new ArgumentException("start");
            }
            if (length < 0)
            {
                throw new ArgumentException("length");
            }

            m_Start = start;
            m_Length = length;
        }

        public int Start
        {
            get
            {
                return m_Start;
            }
        }

        public int Length
        {
            get
            {
                return m_Length;
            }
        }

        /// <summary>
        /// The inclusive end index; for an empty range it is Start - 1, so (4, 0) gives 3.
        /// </summary>
        public int Last
        {
            get
            {
                return m_Start + m_Length - 1;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return Length <= 0;
            }
        }

        public string ReplaceIn(string fullText, string replacement)
        {
            // Keeps the text before Start and from Start + Length on: "Hello world" with range (6,
            // 5) and "there" gives "Hello there".
            return fullText.Substring(0, Start) + replacement + fullText.Substring(Start + Length);
        }

        public string SubstringOf(string fullText)
        {
            int length = Length;
            return length > 0 ? fullText.Substring(Start, length) : string.Empty;
        }

        /// <summary>
        /// Builds a range from inclusive ends; an end before the start gives length 0, so WithIn(2,
        /// 4) is (2, 3) and WithIn(5, 3) is (5, 0).
        /// </summary>
        public static StringRange WithIn(int start, int inclusiveEnd)
        {
            int length = Math.Max(0, inclusiveEnd - start + 1);
            return new StringRange(start, length);
        }

        public override string ToString()
        {
            return string.Format("StringRange({0};{1})", Start, Last);
        }
    }
}
