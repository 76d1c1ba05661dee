// Stands in for NetSpell's dialogs namespace (NetSpell.SpellChecker.Forms). The editor imports the
// namespace but names nothing from it and never shows a dialog (it sets Spelling.ShowDialog to
// false), so the namespace holds only this empty type, which makes it exist.
namespace NetSpell.SpellChecker.Forms {
    internal static class NoDialogs {
    }
}
