namespace PointCommon {
    
    
    /// <summary>
    /// The AntennaSelectionType enumeration. Add items to this enumeration to set
    /// the range of possible associated database values. The current range is 0 to 2 inclusive.
    /// Should only be extended and never have existing elements removed.
    /// </summary>
    public enum AntennaSelectionType {
        
        /// <summary>
        /// External type. This member does not have an associated value.
        /// </summary>
        [LocalizableDescription("External", typeof(Localization.StringResources))]
        External = 0,
        
        /// <summary>
        /// Internal type. This member does not have an associated value.
        /// </summary>
        [LocalizableDescription("Internal", typeof(Localization.StringResources))]
        Internal = 1,

        /// <summary>
        /// Automatic type. This member does not have an associated value.
        /// </summary>
        [LocalizableDescription("Automatic", typeof(Localization.StringResources))]
        Automatic = 2,
    }

    /// <summary>
    /// The AuthenticationType enumeration. Add items to this enumeration to set
    /// the range of possible associated database values. The current range is 0 to 2 inclusive.
    /// Should only be extended and never have existing elements removed.
    /// </summary>
    public enum AuthenticationType {
        /// <summary>
        /// These numbers are the stored database values, so None, PAP and CHAP must keep 0, 1 and
        /// 2, and new members go after CHAP with the next free number. Unlike AntennaSelectionType,
        /// these members carry no LocalizableDescription attribute, so no localized display text is
        /// attached to them here.
        /// </summary>
        None = 0,
        PAP = 1,
        CHAP = 2,
    }
}
