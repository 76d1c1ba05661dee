// Stands in for NetSpell's spell checker (NetSpell.SpellChecker.Spelling and SpellingEventArgs):
// only what the editor calls. Text is split into words (letters, digits and '_', with inner
// apostrophes); SpellCheck goes from a word index, stops at the first doubled or misspelled word
// and raises its event with that word's index, and the handler resumes with SpellCheck(index + 1).
// Suggest lists the dictionary words closest by edit distance. No dialog is ever shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using NetSpell.SpellChecker.Dictionary;

namespace NetSpell.SpellChecker {
    public class SpellingEventArgs : EventArgs {
        public SpellingEventArgs(string word, int wordIndex) {
            Word = word;
            WordIndex = wordIndex;
        }

        public string Word { get; private set; }

        public int WordIndex { get; private set; }
    }

    public class Spelling : Component {
        public delegate void MisspelledWordEventHandler(object sender, SpellingEventArgs e);
        public delegate void DoubledWordEventHandler(object sender, SpellingEventArgs e);

        public event MisspelledWordEventHandler MisspelledWord;
        public event DoubledWordEventHandler DoubledWord;

        public string Text { get; set; }
        public WordDictionary Dictionary { get; set; }
        /// <summary>
        /// The stub stores this value but never reads it. NetSpell's real Spelling shows its own
        /// suggestion dialog when this is true, so the editor's false setting is what matches this
        /// stub's behaviour.
        /// </summary>
        public bool ShowDialog { get; set; }
        public int MaxSuggestions { get; set; } = 25;
        public bool IgnoreWordsWithDigits { get; set; }
        public bool IgnoreAllCapsWords { get; set; }
        public bool IgnoreHtml { get; set; }
        public ArrayList IgnoreList { get; } = new ArrayList();
        public ArrayList Suggestions { get; private set; } = new ArrayList();

        public void SpellCheck() {
            SpellCheck(0);
        }

        public void SpellCheck(int startWordIndex) {
            List<string> words = splitWords();
            for (int i = startWordIndex; i < words.Count; i++) {
                string word = words[i];
                if (isIgnored(word)) {
                    continue;
                }
                if (i > 0 && string.Equals(word, words[i - 1], StringComparison.OrdinalIgnoreCase)) {
                    if (DoubledWord != null) {
                        DoubledWord(this, new SpellingEventArgs(word, i));
                    }
                    return;
                }
                if (!Dictionary.Words.Contains(word)) {
                    if (MisspelledWord != null) {
                        MisspelledWord(this, new SpellingEventArgs(word, i));
                    }
                    return;
                }
            }
        }

        public void Suggest(string word) {
            var found = new List<KeyValuePair<int, string>>();
            foreach (string w in Dictionary.Words) {
                if (Math.Abs(w.Length - word.Length) <= 2) {
                    int d = distance(word, w);
                    if (d <= 2) {
                        found.Add(new KeyValuePair<int, string>(d, w));
                    }
                }
            }
            Suggestions = new ArrayList(found.OrderBy(f => f.Key).ThenBy(f => f.Value, StringComparer.Ordinal)
                .Take(MaxSuggestions).Select(f => f.Value).ToArray());
        }

        private List<string> splitWords() {
            string text = Text ?? "";
            if (IgnoreHtml) {
                text = Regex.Replace(text, @"<[^>]*>|&#?\w+;", " ");
            }
            return Regex.Matches(text, @"\w+('\w+)*").Cast<Match>().Select(m => m.Value).ToList();
        }

        private bool isIgnored(string word) {
            return (IgnoreWordsWithDigits && word.Any(char.IsDigit))
                || (IgnoreAllCapsWords && word.Any(char.IsLetter) && word == word.ToUpperInvariant())
                || IgnoreList.Contains(word);
        }

        // Edit distance ignoring case: insertions, deletions, substitutions and swaps of two
        // neighbouring letters each count 1.
        private static int distance(string a, string b) {
            a = a.ToLowerInvariant();
            b = b.ToLowerInvariant();
            int[,] d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++) {
                for (int j = 1; j <= b.Length; j++) {
                    int cost = a[i - 1] == b[j - 1] ? 0 : 1;
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                    if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1]) {
                        d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
                    }
                }
            }
            return d[a.Length, b.Length];
        }
    }
}
