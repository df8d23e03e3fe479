/*
 * Feeds XML fragments to SemPositionReader and checks the TfsPosition it exposes through Value
 * after TryRead. The reader takes lengths as micrometres and angles as degrees, and leaves absent
 * elements null. A reader built with a SemMicroscopeManager subtracts the stage origin from X and
 * Y.
 */
using System.Xml;
using Maps.Common.Utils.TfsImageMatrix;
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin.DataReaders;
using XTUI_MAPS.ClientProxy;
using Xunit;

public class SemPositionReaderTests
{
    /// <summary>
    /// Wraps the fragment in an Image root that declares the sem prefix, so sem: elements parse;
    /// the root is returned, not the Position element.
    /// </summary>
    private static XmlNode Node(string position)
    {
        var document = new XmlDocument();
        document.LoadXml("<Image xmlns:sem='http://www.vendor.example/schemas/sem'>" + position + "</Image>");
        return document.DocumentElement;
    }

    private static TfsPosition Read(SemPositionReader reader, string position)
    {
        // Fails the test unless TryRead succeeds; the second argument is always null here.
        Assert.True(reader.TryRead(Node(position), null));
        return reader.Value;
    }

    [Fact]
    public void ReadsPositionInMicrometresAndDegreesAndFocus()
    {
        var value = Read(new SemPositionReader(null), "<sem:Position><sem:X>1.5</sem:X><sem:Y>-2</sem:Y><sem:Z>3</sem:Z>"
            + "<sem:R>90</sem:R><sem:AT>10</sem:AT><sem:BT>-5</sem:BT><sem:Focus>4.25</sem:Focus></sem:Position>");

        var position = value.Position;
        Assert.Equal(new double?[] { 1.5, -2, 3 }, new[] { position.X?.Micrometers, position.Y?.Micrometers, position.Z?.Micrometers });
        Assert.Equal(new double?[] { 90, 10, -5 }, new[] { position.R?.Degrees, position.AT?.Degrees, position.BT?.Degrees });
        Assert.Equal(4.25, value.Focus?.Micrometers);
    }

    [Fact]
    public void MissingAxisAndFocusStayNull()
    {
        var value = Read(new SemPositionReader(null), "<sem:Position><sem:X>1</sem:X><sem:R>2</sem:R></sem:Position>");

        Assert.Equal(1, value.Position.X?.Micrometers);
        Assert.Null(value.Position.Y);
        Assert.Null(value.Position.BT);
        Assert.Null(value.Focus);
    }

    [Fact]
    public void NodeWithoutPositionReturnsFalseAndKeepsNoEarlierValue()
    {
        var reader = new SemPositionReader(null);
        Read(reader, "<sem:Position><sem:X>1</sem:X></sem:Position>");

        // These elements lack the sem namespace, so TryRead returns false and Value becomes null
        // instead of keeping the earlier read.
        Assert.False(reader.TryRead(Node("<Position><X>1</X></Position>"), null));
        Assert.Null(reader.Value);
    }

    [Fact]
    public void WithMicroscopeThePositionIsConvertedToStageCoordinates()
    {
        // Sets static shared state. With origin X 10 and Y -4, the input X 15 becomes 5 and Y 1
        // becomes 5, while Z, R and Focus pass through unchanged.
        SDB.Microscope.Stage.Origin = new Position(Length.FromMicrometers(10), Length.FromMicrometers(-4), null, null, null, null);
        var reader = new SemPositionReader(new SemMicroscopeManager(null, null, null, null));

        var value = Read(reader, "<sem:Position><sem:X>15</sem:X><sem:Y>1</sem:Y><sem:Z>7</sem:Z><sem:R>30</sem:R><sem:Focus>2</sem:Focus></sem:Position>");

        Assert.Equal(new double?[] { 5, 5, 7 }, new[] { value.Position.X?.Micrometers, value.Position.Y?.Micrometers, value.Position.Z?.Micrometers });
        Assert.Equal(30, value.Position.R?.Degrees);
        Assert.Equal(2, value.Focus?.Micrometers);
    }
}
