/*
 * Static helpers that turn second counts into display text: clock-style durations, and coarse
 * relative phrases. The phrases come from BTDataManager localized strings, used as format
 * templates with the count as the argument.
 */
using UnityEngine;

public class BTFormatter : MonoBehaviour {

	//string convert
	public static string GetFormatedTimeHMS(int secs)
	{
		string returnVal = string.Empty;
		int time = secs;
		// Hours are printed unpadded and only when non-zero, so 3725 gives "1:02:05" and 125 gives
		// "02:05".
		int hour = time / 3600;
		time %= 3600;
		int min = time / 60;
		time %= 60;
		int sec = time;

		if(hour != 0){
			returnVal += string.Format("{0}:", hour);
		}
		returnVal += string.Format("{0:00}:", min);
		returnVal += string.Format("{0:00}", sec);

		return returnVal;
	}

	public static string GetFormatedDayTime(int secs)
	{
		string returnVal = string.Empty;
		int time = secs;
		int day = secs / 86400;
		time %= 86400;
		int hour = time / 3600;
		time %= 3600;
		int min = time / 60;
		time %= 60;
		int sec = time;
		int idx = 0;
		if( day > 0){
			returnVal += string.Format("{0}d ", day);
			idx ++;
		}
		if( hour > 0 ) {
			returnVal += string.Format("{0:00}:", hour);
			idx++;
		}
		// Minutes are written if they are non-zero or if a larger unit was already written. So
		// 90061 gives "1d 01:01:01", while 45 gives just "45".
		if( min > 0 || idx > 0){
			returnVal += string.Format("{0:00}:", min);
			idx++;
		}
		returnVal += string.Format("{0:00}", sec);

		return returnVal;

	}

	public static string GetFormatedTimeDiff(int diff)
	{
		// Buckets use integer division, so 7199 falls in the hour branch as 1. Anything from one
		// week up gets the fixed long-time phrase.
		if( diff < 60 ){
			return BTDataManager.Instance.GetLocalizedString("in1min");
		}

		if( diff < 3600 ){ //1hour
			var min = diff/60;
			return string.Format(BTDataManager.Instance.GetLocalizedString("inMin"), min); 
		}

		if( diff < 86400 ){ //1 day
			var hour = diff/3600;
			return string.Format(BTDataManager.Instance.GetLocalizedString("inHour"), hour); 
		}

		if( diff < 604800 ){ //1 week
			var day = diff/86400;
			return string.Format(BTDataManager.Instance.GetLocalizedString("inDay"), day); 
		}
		return BTDataManager.Instance.GetLocalizedString("longTimeAgo");
	}

	public static string GetFormatedDateDiff( int diff )
	{

		// Mirrors GetFormatedTimeDiff with future-tense keys, and negative input takes this first
		// branch.
		if( diff < 60 ){
			return BTDataManager.Instance.GetLocalizedString("afterSoon");
		}

		if( diff < 3600 ){ //1hour
			var min = diff/60;
			return string.Format(BTDataManager.Instance.GetLocalizedString("afterMin"), min); 
		}

		if( diff < 86400 ){ //1 day
			var hour = diff/3600;
			return string.Format(BTDataManager.Instance.GetLocalizedString("afterHour"), hour); 
		}

		if( diff < 612000 ){
			var day = diff/86400;
			return string.Format(BTDataManager.Instance.GetLocalizedString("afterDay"), day); 
		}
		return BTDataManager.Instance.GetLocalizedString("longTimeAfter");
	}
}
