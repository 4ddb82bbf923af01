// Stand-in for UnbiasedTime (a clock the player cannot move by changing the device's time): here
// it is the system clock.
using System;

public sealed class UnbiasedTime
{
	static readonly UnbiasedTime sInstance = new UnbiasedTime();

	public static UnbiasedTime Instance
	{
		get { return sInstance; }
	}

	UnbiasedTime()
	{
	}

	public DateTime Now()
	{
		return DateTime.Now;
	}

	public DateTime UtcNow()
	{
		return DateTime.UtcNow;
	}
}
