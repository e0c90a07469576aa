using UnityEngine;

public class NotificationCenterBinding
{
	#if !UNITY_EDITOR && UNITY_IPHONE
		[System.Runtime.InteropServices.DllImport("__Internal")] 
		private static extern void _notificationCenterRegister();
		
		[System.Runtime.InteropServices.DllImport("__Internal")] 
		private static extern void _notificationCenterClearBadges();

		[System.Runtime.InteropServices.DllImport("__Internal")] 
		private static extern void _notificationCenterCancelAllNotifications();
		
		[System.Runtime.InteropServices.DllImport("__Internal")] 
		private static extern void _notificationCenterScheduleAddTimeNotification(string eventtext,string buttontext, int days, int hours, int minutes, int seconds, int badgecount,int safenight);
		
	#endif
		
	public static void Register()
	{
#if !UNITY_EDITOR && UNITY_IPHONE
		if( Application.platform == RuntimePlatform.IPhonePlayer )
			_notificationCenterRegister();
#endif
	}
	public static void ClearBadges()
	{
#if !UNITY_EDITOR && UNITY_IPHONE
		
		if( Application.platform == RuntimePlatform.IPhonePlayer )
			_notificationCenterClearBadges();
		
#endif
	}
	public static void CancelAllNotifications()
	{
		#if !UNITY_EDITOR && UNITY_IPHONE
		
		if( Application.platform == RuntimePlatform.IPhonePlayer )
			_notificationCenterCancelAllNotifications();
		
		#endif
	}
	
	public static void ScheduleAddTimeNotification(string eventtext,string buttontext,int days, int hours, int minutes, int seconds, int badgecount,int safenight)
	{
		#if !UNITY_EDITOR && UNITY_IPHONE
		
		if( Application.platform == RuntimePlatform.IPhonePlayer )
			_notificationCenterScheduleAddTimeNotification(eventtext,buttontext,days,hours,minutes,seconds,badgecount,safenight);
		
		#endif
	}
	
	
}
