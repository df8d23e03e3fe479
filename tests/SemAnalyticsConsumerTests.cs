/*
 * Tests which layers SemAnalyticsConsumer offers analytics for, and how UpdateTileLayer copies the
 * microscope's field of view and the setup's resolution into a tile layer. Each test builds a
 * consumer over a SemMicroscopeManager made only from nulls. One test sets
 * SDB.Microscope.Imaging.FieldOfView, which is static state shared by every test.
 */
using System;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services.AnalyticsService.AnalyticsProvider.Dataset;
using Plugin.SEM.Interfaces;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin;
using XTUI_MAPS.ClientProxy;
using Xunit;

public class SemAnalyticsConsumerTests
{
    private class SetupResult : IAnalyticsSetupResult
    {
        public int? ResolutionWidth { get; set; }
        public int? ResolutionHeight { get; set; }
    }

    /// <summary>
    /// This carries the plugin's own guid but is not an ITileLayer, so the third assertion shows
    /// that the guid alone is not enough.
    /// </summary>
    private class LayerInfo : ILayerPluginInfo
    {
        public Guid PluginGuid => PluginGuidHolder.Guid;
    }

    private static SemAnalyticsConsumer Consumer() => new SemAnalyticsConsumer(new SemMicroscopeManager(null, null, null, null));

    [Fact]
    public void AvailableOnlyForThisPluginsTileLayers()
    {
        var consumer = Consumer();

        Assert.True(consumer.AnalyticsAvailableForLayer(new TileLayer { PluginGuid = PluginGuidHolder.Guid }));
        Assert.False(consumer.AnalyticsAvailableForLayer(new TileLayer { PluginGuid = Guid.NewGuid() }));
        Assert.False(consumer.AnalyticsAvailableForLayer(new LayerInfo()));
    }

    [Fact]
    public void UpdateTakesTileHfwFromMicroscopeFieldOfViewAndSetsPixelSize()
    {
        SDB.Microscope.Imaging.FieldOfView = 3e-4;
        var layer = new TileLayer();

        Consumer().UpdateTileLayer(layer, new SetupResult { ResolutionWidth = 2048, ResolutionHeight = 1536 });

        Assert.Equal(3e-4, layer.TileHfw.Meters);
        Assert.Equal(2048, layer.TilePixelWidth);
        Assert.Equal(1536, layer.TilePixelHeight);
    }

    [Theory]
    [InlineData(2048, null)]
    [InlineData(null, 1536)]
    public void PixelSizeIsKeptUnlessBothWidthAndHeightAreGiven(int? width, int? height)
    {
        // Starting with nonzero sizes makes it visible whether a lone width or a lone height was
        // written over them.
        var layer = new TileLayer { TilePixelWidth = 512, TilePixelHeight = 384 };

        Consumer().UpdateTileLayer(layer, new SetupResult { ResolutionWidth = width, ResolutionHeight = height });

        Assert.Equal(512, layer.TilePixelWidth);
        Assert.Equal(384, layer.TilePixelHeight);
    }
}
