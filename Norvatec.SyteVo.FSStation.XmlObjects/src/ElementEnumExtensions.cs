using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    #region XMXSyteVo

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.schemas.example/sytevo/1.0/channelParameters")]
    public enum XMode {

        InputModeSingleChannel,

        InputModeSingleChannelNO,

        InputModeDualChannelEquivChain,

        InputModeDualChannelEquivChainNO,

        InputModeDualChannelEquivShortCircuit,

        InputModeDualChannelEquivShortCircuitMulti,

        InputModeDualChannelComplementary,

        OutputModeSingleChannel,

        OutputModeDualChannelEquiv,

        OutputBipolar,

        BEEncoder,

        SsiEncoder,

        TimeCaptureMode,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.schemas.example/sytevo/1.0/ImportExportFileSchema.xsd")]
    public enum XImExSwitchableTestOutputValue {

        DontCare,

        OutputNotTested,

        OutputTested,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.schemas.example/sytevo/1.0/channelParameters")]
    public enum XSwitchableTestOutputValue {

        DontCare,

        OutputNotTested,

        OutputTested,
    }
    #endregion

    public static class ElementEnumExtensions
    {
        public static SolsaTra.V1.ChannelParameter.Mode Convert(XMode value)
        {
            switch (value)
            {
                case XMode.InputModeSingleChannel:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannelNC;
                case XMode.InputModeSingleChannelNO:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannelNO;
                case XMode.InputModeDualChannelEquivChain:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChainNC;
                case XMode.InputModeDualChannelEquivChainNO:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChainNO;
                case XMode.InputModeDualChannelEquivShortCircuit:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuit;
                case XMode.InputModeDualChannelEquivShortCircuitMulti:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuitMulti;
                case XMode.InputModeDualChannelComplementary:
                    return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelComplementary;
                case XMode.OutputModeSingleChannel:
                    return SolsaTra.V1.ChannelParameter.Mode.OutputModeSingleChannel;
                case XMode.OutputModeDualChannelEquiv:
                    return SolsaTra.V1.ChannelParameter.Mode.OutputModeDualChannelEquiv;
                case XMode.OutputBipolar:
                    return SolsaTra.V1.ChannelParameter.Mode.OutputModeBipolar;
                case XMode.BEEncoder:
                    return SolsaTra.V1.ChannelParameter.Mode.BEEncoder;
                case XMode.SsiEncoder:
                    return SolsaTra.V1.ChannelParameter.Mode.SsiEncoder;
                case XMode.TimeCaptureMode:
                    return SolsaTra.V1.ChannelParameter.Mode.TimeCaptureMode;
                default:
                    return SolsaTra.V1.ChannelParameter.Mode.Nothing; // Default value
            }
        }

        public static XMode Convert(SolsaTra.V1.ChannelParameter.Mode value)
        {
            switch (value)
            {
                case SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannelNC:
                    return XMode.InputModeSingleChannel;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannelNO:
                    return XMode.InputModeSingleChannelNO;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChainNC:
                    return XMode.InputModeDualChannelEquivChain;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChainNO:
                    return XMode.InputModeDualChannelEquivChainNO;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuit:
                    return XMode.InputModeDualChannelEquivShortCircuit;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuitMulti:
                    return XMode.InputModeDualChannelEquivShortCircuitMulti;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelComplementary:
                    return XMode.InputModeDualChannelComplementary;
                case SolsaTra.V1.ChannelParameter.Mode.OutputModeSingleChannel:
                    return XMode.OutputModeSingleChannel;
                case SolsaTra.V1.ChannelParameter.Mode.OutputModeDualChannelEquiv:
                    return XMode.OutputModeDualChannelEquiv;
                case SolsaTra.V1.ChannelParameter.Mode.OutputModeBipolar:
                    return XMode.OutputBipolar;
                case SolsaTra.V1.ChannelParameter.Mode.BEEncoder:
                    return XMode.BEEncoder;
                case SolsaTra.V1.ChannelParameter.Mode.SsiEncoder:
                    return XMode.SsiEncoder;
                case SolsaTra.V1.ChannelParameter.Mode.TimeCaptureMode:
                    return XMode.TimeCaptureMode;
                default:
                    throw new ArgumentException("Unsupported Mode", "value");
            }
        }

        public static SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue Convert(XSwitchableTestOutputValue value)
        {
            switch (value)
            {
                case XSwitchableTestOutputValue.OutputNotTested:
                    return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputNotTested;
                case XSwitchableTestOutputValue.OutputTested:
                    return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputTested;
                case XSwitchableTestOutputValue.DontCare:
                    return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.DontCare;
                default:
                    return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.DontCare;
            }
        }

        public static XSwitchableTestOutputValue Convert(SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue value)
        {
            switch (value)
            {
                case SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputNotTested:
                    return XSwitchableTestOutputValue.OutputNotTested;
                case SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputTested:
                    return XSwitchableTestOutputValue.OutputTested;
                case SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.DontCare:
                    return XSwitchableTestOutputValue.DontCare;
                default:
                    throw new ArgumentException("Unsupported value", "value");
            }
        }

        public static SolsaTra.V1_6_1.ChannelParameter.FlexiLoopNodeType ConvertFlexiLoopNodeType(string value)
        {
            return ConvertEnum<SolsaTra.V1_6_1.ChannelParameter.FlexiLoopNodeType>(value);
        }

        public static string ConvertFlexiLoopNodeType(SolsaTra.V1_6_1.ChannelParameter.FlexiLoopNodeType value)
        {
            return value.ToString();
        }

        public static SolsaTra.V1_6_2.ChannelParameter.IOType ConvertIOType(string value)
        {
            return ConvertEnum<SolsaTra.V1_6_2.ChannelParameter.IOType>(value);
        }

        public static string ConvertIOType(SolsaTra.V1_6_2.ChannelParameter.IOType value)
        {
            return value.ToString();
        }

        private static T ConvertEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
