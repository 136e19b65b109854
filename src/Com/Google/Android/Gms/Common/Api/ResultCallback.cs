/*
 * Callback interface that receives a result of its Result-constrained type.
 */
namespace Com.Google.Android.Gms.Common.Api {
 public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result {
 #region Methods
 void onResult(R arg_Result_1);
 #endregion
 }
}
