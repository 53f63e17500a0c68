/*
 * Turns a zero-based index into column-style letters: 0 is A, 25 is Z and 26 is AA.
 */
using System;
using System.Text;

namespace EVVEREL.LogicSentenceControl
{
    internal class SentenceItemNameGenerator
    {
        public string Generate(int nIndex)
        {
            StringBuilder builder = new StringBuilder();
            GenerateInternal(nIndex, builder);
            return builder.ToString();
        }

        private void GenerateInternal(int nIndex, StringBuilder builder)
        {
            builder.Insert(0, Convert.ToChar('A' + nIndex % 26).ToString());

            if (nIndex >= 26)
            {
                // Prepends the next letter: 27 gives B, then index 0 gives A, so the result is AB.
                GenerateInternal((nIndex / 26) - 1, builder);
            }
        }
    }
}
