/*
 * Checks that a camera I/O control object returns each of its seven settings exactly as they were
 * set.
 */
using DALSA.SaperaLT.SapClassBasic;
using Xunit;

public class CamIoControlTests
{
    [Fact]
    public void HoldsTheSettingsOfOneControl()
    {
        var control = new SapAcqCamIoControl
        {
            Label = "Trigger", ConnectorInput = 2, NumBits = 1, Value = 1,
            Level = SapAcquisition.SignalLevel.LVDS, Direction = SapAcquisition.SignalDirection.Output,
            Polarity = SapAcquisition.SignalPolarity.ActiveLow,
        };

        // Tuples compare item by item, so one assertion covers the label, connector, bit count and
        // value together.
        Assert.Equal(("Trigger", 2, 1, 1), (control.Label, control.ConnectorInput, control.NumBits, control.Value));
        Assert.Equal((SapAcquisition.SignalLevel.LVDS, SapAcquisition.SignalDirection.Output, SapAcquisition.SignalPolarity.ActiveLow),
            (control.Level, control.Direction, control.Polarity));
    }
}
