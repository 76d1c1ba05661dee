using System;
using Squirrel;
using Xunit;

public class ComboTextPairTests
{
    class LeavingCombo : MyComboBox
    {
        public void Leave() { OnLostFocus(EventArgs.Empty); }
    }

    [Fact]
    public void FileComboFindsAndAddsPairs()
    {
        LeavingCombo cb = new LeavingCombo();
        cb.ItemsAreTextpair = true;
        // Only the lookup is under test here, not the moving of remembered entries to the top.
        cb.Track = false;
        cb.Items.Add(new TextPair("Alpha", "a.xml"));
        cb.Items.Add(new TextPair("Beta", @"sub\b.xml"));

        // A topic's type and file are looked up as a new pair with both values equal.
        Assert.Equal(1, cb.Items.IndexOf(new TextPair("Beta", @"sub\b.xml")));
        Assert.Equal(-1, cb.Items.IndexOf(new TextPair("Beta", "other.xml")));

        // Typed text selects the pair of that name; unknown text becomes a pair of its own.
        cb.InternalText = "Beta";
        cb.Leave();
        Assert.Equal(@"sub\b.xml", ((TextPair)cb.SelectedItem).Path);
        cb.InternalText = "Gamma";
        cb.Leave();
        Assert.Equal(new TextPair("Gamma", "Gamma"), cb.SelectedItem);
        Assert.Equal("Gamma", cb.SelectedItem.ToString());
    }
}
