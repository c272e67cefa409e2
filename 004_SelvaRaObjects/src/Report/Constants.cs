namespace SelvaRa.Objects.Report
{
    /// <summary>
    /// The different data types to show on the history charts.
    /// </summary>
    public enum VialDataType
    {
        /// <summary>
        /// Values are implicit and count up from 0 in this order. Inserting or reordering members
        /// changes the numbers that stored or serialized values rely on.
        /// </summary>
        TOC,
        IC,
        TC,
        RCond,
        Temp,
        TCond
    }

    /// <summary>
    /// The different types of history reports
    /// </summary>
    public enum ReportType
    {
        Protocol,
        History,
        Charts,
        Sample_History,
        User,
        Sample_Report,
        Audit_Report
    }

    /// <summary>
    /// The numbers are explicit, and Default is 0, so an unset field means Default.
    /// </summary>
    public enum ChartPeriodType
    {
        Default = 0,
        Hour = 1,
        Day = 2,
        Week = 3,
        Month = 4,
        Year = 5
    }

    /// <summary>
    /// The different minimum interval between data points.
    /// </summary>
    public enum ChartIntervalType
    {
        All,
        One_Hour,
        Four_Hours,
        Eight_Hours,
        Twelve_Hours,
        One_Day,
        One_Week,
        One_Month,
        Three_Months,
        Six_Months,
        One_Year
    }

    /// <summary>
    /// Y Axis options for the history charts
    /// </summary>
    public enum ChartYAxisType
    {
        None = 0,
        TOC = 1,
        Conductivity = 2,
        Temperature = 3
    }

    /// <summary>
    /// Indicates how the report will be displayed or saved.
    /// </summary>
    public enum ReportSettingsType
    {
        Print,
        Export,
        None
    }

    /// <summary>
    /// Sort order of the analyzer groups in a sample results report; any other type sorts last.
    /// </summary>
    public enum AnalyzerTypeRank
    {
        M9,
        M9e,
        M5310C,
        M500,
        M500e,
        _900,
        _5310C,
        FHRL,
        FHRLe,
        CheckPoint,
        Default
    }
}
