using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// A Panel that paints through a back buffer, so the phasor drawing does not flicker.
    /// </summary>
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }
    }

    /// <summary>
    /// Peripheral type codes, in the order of MainMenu.periphsstr.
    /// </summary>
    public enum PeriphType
    {
        NONE = 0,
        TEMPHUM = 2,
        DUST = 3,
        AIRPRESS = 4,
        DCVOLTS = 5,
        HIGHTEMP = 6,
        DCAMPS = 7,
        DCVOLTS10 = 8,
        DCW = 9,
        DCW_TEST_FIXTURE = 10
    }

    /// <summary>
    /// Snapshot current arrays: five stored channels, then their sum, so CC_MAX arrays in all.
    /// </summary>
    public enum ChanNum
    {
        CC_SUM = 5,
        CC_MAX = 6
    }

    /// <summary>
    /// Snapshot current channel indexes: L1, L2, L3, neutral (DC amps when fitted) and ground
    /// (DC volts when fitted).
    /// </summary>
    public enum NeutralCurrIdxEnum
    {
        CURRRS = 0,
        CURRST = 1,
        CURRTR = 2,
        DCNEU = 3,
        GNDNEU = 4
    }

    /// <summary>
    /// Snapshot voltage channel indexes: L1->L2, L3->L1, L1->G, L2->L3, L2->G and L3->G.
    /// </summary>
    public enum ChanIdxEnum
    {
        VRS = 0,
        VTR = 1,
        V1 = 3,
        VST = 4,
        V2 = 6,
        V3 = 8
    }

    /// <summary>
    /// Neutral current probe types that measure DC amps.
    /// </summary>
    public enum CurrTypeEnum
    {
        DCMILLIAMPS = 5,
        DCMICROAMPS = 6
    }

    public enum SymmCompModeEnum
    {
        STANDARD = 0
    }

    /// <summary>
    /// Order of the symmetrical-component results filled by Snapshot.ComputeSymmComp.
    /// </summary>
    public enum VSymmCompElementEnum
    {
        PosSeq = 0,
        NegSeq = 1,
        ZeroSeq = 2
    }

    /// <summary>
    /// The snapshot chart's two Y axes, used as indexes into its axis ranges and chart groups.
    /// </summary>
    public enum AxisNumberEnum
    {
        Y = 0,
        Y2 = 1
    }

    /// <summary>
    /// System types as MainMenu.GetSysType returns them (MainMenu.SYSTYPE_*).
    /// </summary>
    public enum G3SYSTYPE
    {
        Flex = 1,
        G6 = 3
    }

    /// <summary>
    /// System types compared directly with the int from MainMenu.GetSysType.
    /// </summary>
    public static class SystemType
    {
        public const int Normal = MainMenu.SYSTYPE_EPA1500;
        public const int G6 = MainMenu.SYSTYPE_G6;
    }

    /// <summary>
    /// System types compared directly with the int from MainMenu.GetSysType.
    /// </summary>
    public static class SysTypeEnum
    {
        public const int G2 = MainMenu.SYSTYPE_EPA1500;
        public const int GFLEX = MainMenu.SYSTYPE_FLEX;
        public const int G6 = MainMenu.SYSTYPE_G6;
    }

    /// <summary>
    /// Sample sets of a gain test: 0-9 the voltage channels in snapshot order, 10-14 the
    /// currents (VL1 is the L1 current, 128 samples per cycle), 15 the fixture current.
    /// </summary>
    public enum GainTestChanType
    {
        L1L2 = 0,
        L31 = 1,
        L1Nu = 2,
        L1G = 3,
        L2L3 = 4,
        L2Nu = 5,
        L2G = 6,
        L3Nu = 7,
        L3G = 8,
        NuG = 9,
        VL1 = 10,
        INTL1 = 15
    }

    /// <summary>
    /// Current probe types (MSG_SYS_CONFIG.*currtype) that need a settling delay before a gain
    /// test: the Gen-2 rope (3) and the Gen-3 rope (8).
    /// </summary>
    public enum GainTestTestCurrTypes
    {
        GainTestDelayed = 3,
        GainTestRogowskiDelayed = 8
    }
}
