// Stands in for NetSpell's word dictionary (NetSpell.SpellChecker.Dictionary.WordDictionary):
// only what the editor calls. The dictionary file is a plain word list, one word a line
// (Debian's wamerican, put in place by stubs/install.sh); words are matched ignoring case.
using System;
using System.Collections.Generic;
using System.IO;

namespace NetSpell.SpellChecker.Dictionary {
    public class WordDictionary {
        internal HashSet<string> Words = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public string DictionaryFile { get; set; }

        public bool Initialized { get; private set; }

        public void Initialize() {
            foreach (string line in File.ReadAllLines(DictionaryFile)) {
                if (line.Trim().Length > 0) {
                    Words.Add(line.Trim());
                }
            }
            Initialized = true;
        }

        // Adds a user word, also to the dictionary file, so it is known at the next start.
        public void Add(string word) {
            if (Words.Add(word)) {
                File.AppendAllLines(DictionaryFile, new[] { word });
            }
        }
    }
}
