using System;
using BraleTix.Net;

/// <summary>
/// This week's daily sign-in state, fed by NetControl from the server's SignData and WeekSign
/// replies and read by the DailySigninPopup. Days are bits of a mask, bit 0 = Monday.
/// </summary>
public static class DailySigninDataManager
{
	/// <summary>Set before a sign request: true for a make-up sign of a missed day.</summary>
	public static bool IsReissue;

	/// <summary>Make-up signs made this week.</summary>
	public static int ReSign;

	public static event Action OnChanged;

	public static bool HasData { get; private set; }

	public static int SignDays { get; private set; }

	/// <summary>Today, 0 = Monday.</summary>
	public static int WeekDay { get; private set; }

	public static SignGift[][] DayGifts { get; private set; }

	public static void SetDataInfo(SignDataRes data)
	{
		SignDays = data.SignDays;
		WeekDay = data.WeekDay;
		ReSign = data.ReSign;
		DayGifts = data.DayGifts;
		HasData = true;
		Changed();
	}

	public static void SetSignDays(int days)
	{
		SignDays = days;
		IsReissue = false;
		Changed();
	}

	public static bool IsSigned(int day)
	{
		return (SignDays & (1 << day)) != 0;
	}

	public static int SignedCount
	{
		get
		{
			int count = 0;
			for (int day = 0; day < 7; day++) {
				if (IsSigned(day)) {
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// The latest day before today this week that is not signed, or -1.
	/// </summary>
	public static int LastMissedDay
	{
		get
		{
			for (int day = WeekDay - 1; day >= 0; day--) {
				if (!IsSigned(day)) {
					return day;
				}
			}
			return -1;
		}
	}

	private static void Changed()
	{
		if (OnChanged != null) {
			OnChanged();
		}
	}
}
