// The entity classes of SelvaRa.Objects.Data (and SelvaRa.Objects.DataPro) share these names with the
// enums of SelvaRa.Objects.Data.Constants; outside those namespaces the code means the enums.
global using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
global using ProtocolType = SelvaRa.Objects.Data.Constants.ProtocolType;
global using SampleType = SelvaRa.Objects.Data.Constants.SampleType;
global using AppType = SelvaRa.Objects.Data.Constants.AppType;
