/*
 * Checks that an Option serialized into an XML element and deserialized into a fresh Option with
 * the same default returns the written value for vectors and size lists, and that an empty list is
 * refused with a FormatException.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using JallaLin;
using Xunit;

public class OptionTests
{
    static Option RoundTrip(object defaultValue, object value)
    {
        XmlDocument doc = new XmlDocument();
        XmlElement node = doc.CreateElement("Option");
        Option written = new Option("View", "Size", defaultValue) { Value = value };
        written.Serialize(doc, node);
        Option read = new Option("View", "Size", defaultValue);
        read.Deserialize(node);
        return read;
    }

    [Fact]
    public void VectorsAndSizeListsRoundTripThroughXml()
    {
        Assert.Equal("1.5,-2,3", RoundTrip(new Vect3(0, 0, 0), new Vect3(1.5, -2, 3)).Value.ToString());
        List<Size> sizes = new List<Size> { new Size(640, 480), new Size(640, 480), new Size(800, 600) };
        // Sizes collapse on the way back: the repeated 640×480 is kept once, and first-seen order
        // stays.
        Assert.Equal(new[] { new Size(640, 480), new Size(800, 600) }, (List<Size>)RoundTrip(new List<Size>(), sizes).Value);
    }

    [Fact]
    public void AnEmptyListIsRejected()
    {
        Assert.Throws<System.FormatException>(() => RoundTrip(new List<string> { "a" }, new List<string>()));
    }
}
