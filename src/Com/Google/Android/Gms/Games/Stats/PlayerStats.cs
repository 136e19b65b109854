/*
 * Interface exposing player statistics: session counts and length, days since last play,
 * purchases, spend and churn probabilities, and percentiles.
 */
namespace Com.Google.Android.Gms.Games.Stats {
 public interface PlayerStats {
 #region Methods
 float getAverageSessionLength();
 float getChurnProbability();
 int getDaysSinceLastPlayed();
 int getNumberOfPurchases();
 int getNumberOfSessions();
 float getSessionPercentile();
 float getSpendPercentile();
 float getSpendProbability();
 float getHighSpenderProbability();
 float getTotalSpendNext28Days();
 #endregion
 }
}
