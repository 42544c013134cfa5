namespace UpdatePowerWebProfiles {
    /// <summary>
    /// A setting that can be written to PowerWeb profile files (*.prf ini-style files).
    /// </summary>
    class Setting {
        // Name of the setting to be updated
        public string Name { get; set; }
        // Text describing the setting
        public string Description { get; set; }
        // An enumerations of the values that may be set for the setting value.
        public string[] values { get; set; }
        // An optional description of each value setting - shown when the selected value changes.
        public string[] valueDescriptions { get; set; }
    }
}
