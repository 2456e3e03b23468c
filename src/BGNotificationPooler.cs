using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Gathers the reminders of the jobs under way (crops, animals, buildings, orders) while the game
/// runs, and hands them to the device's notifications when the game closes (ActivateNotifications).
/// Each kind of reminder is sent once, at the earliest end still to come among its jobs; building
/// reminders are sent one per building name. A job that was sped up or has ended is left out.
/// </summary>
public class BGNotificationPooler : MonoBehaviour
{
	public enum NotificationEvent
	{
		GATHER_PLANT,
		GATHER_EGG,
		GATHER_COW,
		GATHER_GOAT,
		MEET_COMPLETED,
		GATHER_MAMMONTH,
		BUILDING_COMPLETED,
		ORDERS_COMPLETED
	}

	public const string NOTIFICATION_TITLE = "Your farm";

	private class PooledNotification
	{
		public NotificationEvent notificationEvent;
		public string name;
		public TimeAction timeAction;
	}

	private List<PooledNotification> pool = new List<PooledNotification>();

	public static BGNotificationPooler get { get { return Singleton<BGNotificationPooler>.Instance; } }

	public void AddNotification(NotificationEvent notificationEvent, TimeAction timeAction)
	{
		Add(notificationEvent, string.Empty, timeAction);
	}

	/// <summary>
	/// A reminder of its own for each name (e.g. one per building being built).
	/// </summary>
	public void AddMultipleNotification(string name, NotificationEvent notificationEvent, TimeAction timeAction)
	{
		Add(notificationEvent, name ?? string.Empty, timeAction);
	}

	/// <summary>
	/// Replaces the device's scheduled reminders with those of the jobs still under way.
	/// </summary>
	public void ActivateNotifications()
	{
		LocalNotifications.CancelAll();
		DropEnded();

		foreach (IGrouping<string, PooledNotification> kind in pool.GroupBy(p => p.notificationEvent + "|" + p.name))
		{
			PooledNotification pooled = kind.OrderBy(p => p.timeAction.EndTime).First();
			LocalNotifications.Schedule(NOTIFICATION_TITLE, GetText(pooled.notificationEvent, pooled.name), pooled.timeAction.EndTime);
		}
	}

	// Jobs that were sped up or are over.
	private void DropEnded()
	{
		DateTime now = DateTime.Now;
		pool.RemoveAll(p => p.timeAction.SpeedUp || p.timeAction.EndTime <= now);
	}

	private void Add(NotificationEvent notificationEvent, string name, TimeAction timeAction)
	{
		// A friend's jobs, seen on a visit, are not the player's.
		if (timeAction == null || UserHandler.get.visitedUser != null)
		{
			return;
		}

		// The same job is kept once, however often it is reported.
		if (pool.Exists(p => p.timeAction == timeAction && p.notificationEvent == notificationEvent && p.name == name))
		{
			return;
		}

		// Jobs that are over are dropped, so the pool does not grow for the whole game.
		DropEnded();

		pool.Add(new PooledNotification { notificationEvent = notificationEvent, name = name, timeAction = timeAction });
	}

	private string GetText(NotificationEvent notificationEvent, string name)
	{
		switch (notificationEvent)
		{
			case NotificationEvent.GATHER_PLANT:
				return "Your crops are ready to harvest!";
			case NotificationEvent.GATHER_EGG:
				return "Your hens have laid eggs!";
			case NotificationEvent.GATHER_COW:
				return "Your cows are ready to be milked!";
			case NotificationEvent.GATHER_GOAT:
				return "Your goats are ready to be milked!";
			case NotificationEvent.MEET_COMPLETED:
				return "Your meat is ready!";
			case NotificationEvent.GATHER_MAMMONTH:
				return "Your mammoths are ready to collect!";
			case NotificationEvent.BUILDING_COMPLETED:
				return (string.IsNullOrEmpty(name) ? "Your building" : name) + " is built!";
			case NotificationEvent.ORDERS_COMPLETED:
				return "The goods for an order are ready!";
			default:
				return "Something on your farm is ready!";
		}
	}
}
