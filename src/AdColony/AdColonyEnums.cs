/*
 * Enumerations for AdColony ads: audience metadata (education level, gender, marital status), ad
 * orientation, zone type and in-app-purchase engagement type.
 */
namespace AdColony {
	public enum AdMetadataEducationLevelType {
		/// <summary>
		/// Members take default values from 0 upward, so Unknown is 0 and is also the value of any
		/// unset field of these metadata types.
		/// </summary>
		Unknown, GradeSchool, SomeHighSchool, HighSchool, SomeCollege, AssociateDegree, BachelorDegree, GraduateDegree
	}

	public enum AdMetadataGenderType {
		Unknown, Male, Female
	}

	public enum AdMetadataMaritalStatusType {
		Unknown, Single, Married
	}

	public enum AdOrientationType {
		AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll
	}

	public enum AdZoneType {
		AdColonyZoneTypeInterstitial, AdColonyZoneTypeBanner, AdColonyZoneTypeNative
	}

	public enum AdsIAPEngagementType {
		AdColonyIAPEngagementEndCard, AdColonyIAPEngagementOverlay
	}
}
