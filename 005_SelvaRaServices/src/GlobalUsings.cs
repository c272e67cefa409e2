// SelvaRa.Objects holds both the lookup entities (SelvaRa.Objects.Data.AnalyzerType, AppType, ProtocolType, SampleType) and the enums of the same
// names (SelvaRa.Objects.Data.Constants); the Services code means the enums, as in SelvaRa.Objects itself.
global using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
global using AppType = SelvaRa.Objects.Data.Constants.AppType;
global using ProtocolType = SelvaRa.Objects.Data.Constants.ProtocolType;
global using SampleType = SelvaRa.Objects.Data.Constants.SampleType;
