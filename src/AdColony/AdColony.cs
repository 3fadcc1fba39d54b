using System;
using UnityEngine;

namespace AdColony
{
    /// <summary>
    /// AdColony related enum representing orientation
    /// options for ad playback.
    /// </summary>
    public enum AdOrientationType
    {
        /// <summary>
        /// Implicit values 0, 1, 2; reordering members changes any stored or passed numbers.
        /// </summary>
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll
    };

    /// <summary>
    /// AdColony related enum representing type of ad zone.
    /// </summary>
    public enum AdZoneType
    {
        /// <summary>
        /// Zone types also take implicit values 0 to 2 in this order.
        /// </summary>
        AdColonyZoneTypeInterstitial,
        AdColonyZoneTypeBanner,
        AdColonyZoneTypeNative
    };

    /// <summary>
    /// AdColony related enum representing
    /// legacy AdColony engagement types for IAP.
    /// Please use AdColonyIAPInfo instead with reported prices.
    /// </summary>
    public enum AdsIAPEngagementType
    {
        AdColonyIAPEngagementEndCard,
        AdColonyIAPEngagementOverlay
    };


    /// <summary>
    /// AdColony related enum representing
    /// legacy AdColony educationLevel for Metadata params.
    /// </summary>
    public enum AdMetadataEducationLevelType
    {
        /// <summary>
        /// Unknown is 0 in each metadata enum below, so it is the default value.
        /// </summary>
        Unknown,
        GradeSchool,
        SomeHighSchool,
        HighSchool,
        SomeCollege,
        AssociateDegree,
        BachelorDegree,
        GraduateDegree
    };

    /// <summary>
    /// AdColony related enum representing legacy AdColony gender for Metadata params
    /// </summary>
    public enum AdMetadataGenderType
    {
        Unknown,
        Male,
        Female
    };

    /// <summary>
    /// AdColony related enum representing legacy AdColony marital status for Metadata params
    /// </summary>
    public enum AdMetadataMaritalStatusType
    {
        Unknown,
        Single,
        Married
    };
}
