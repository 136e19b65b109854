/*
 * Interface whose one method loads player statistics through an API client and returns a pending
 * result.
 */
namespace Com.Google.Android.Gms.Games.Stats {
 public interface Stats {
 #region Methods
 Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
 #endregion
 }
}
