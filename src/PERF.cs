/*
 * Gathers frame statistics while CFG.DEV.isShowFPS is on. Each Process call counts a frame. Once
 * more than a second has gathered, it publishes fps rounded down to one decimal, plus the shortest
 * and longest frame in whole milliseconds, then restarts the window.
 */
using UnityEngine;

public static class PERF
{
	public static float 	fps;
	public static int 		frameCount = 0;
	public static float 	elapsedTime = 0;
	public static float 	maxElapsedTimeChecking = 0;
	public static float 	maxElapsedTime = 0;
	public static float 	minElapsedTime = 0;
	public static float 	minElapsedTimeChecking = 100000;

	public static void Init()
	{
		fps = 0;
		frameCount = 0;
		elapsedTime = 0;
	}
	
	public static void Process(float deltaTime)
	{
		if (CFG.DEV.isShowFPS)
		{
			frameCount ++;
			elapsedTime += deltaTime;
			minElapsedTimeChecking = Mathf.Min(minElapsedTimeChecking, Time.deltaTime);
			maxElapsedTimeChecking = Mathf.Max(maxElapsedTimeChecking, Time.deltaTime);
			
			if (elapsedTime > 1)
			{		
				fps = frameCount / elapsedTime;
				minElapsedTime = minElapsedTimeChecking;
				maxElapsedTime = maxElapsedTimeChecking;
				
				// For example, 58.37 fps becomes 58.3, and a 0.0167 s frame becomes 16 ms.
				fps = (int)(fps * 10) * 0.1f;
				minElapsedTime = (int)(minElapsedTime * 1000);
				maxElapsedTime = (int)(maxElapsedTime * 1000);
				
				frameCount = 0;
				elapsedTime = 0;
				maxElapsedTimeChecking = 0;
				minElapsedTimeChecking = 100000;
			}
		}
	}
}
