/*
 * Interface for an API result that exposes its status.
 */
namespace Com.Google.Android.Gms.Common.Api {
 public interface Result {
 #region Methods
 Com.Google.Android.Gms.Common.Api.Status getStatus();
 #endregion
 }
}
