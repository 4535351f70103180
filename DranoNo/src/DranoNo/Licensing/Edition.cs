/*
 * License editions; Unknown is declared first, so it is 0 and is the default value of an unset
 * Edition.
 */
namespace DranoNo.Licensing
{
    public enum Edition
    {
        Unknown,
		#region Edition.AnalysisLaboratory
		AnalysisLaboratory,
		#endregion
		#region Edition.ModelCreator
		ModelCreator,
		#endregion
		#region Edition.DeveloperSDK
		DeveloperSDK,
		#endregion
		#region Edition.CustomApp
		CustomApp,
		#endregion
		Std,
		Pro
	}
}
