using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Regenerates up to 10 lives, one every requiredMinutes. It survives scene loads and counts the
/// time spent paused.
/// </summary>
public class LifeManager : MonoBehaviour {

	public static int currentLives;
	public static string LivesTimer = "FULL";
	public static bool shopOpened = false;

	private int requiredMinutes = 20;  //Set this accordingly

	private int seconds = 59;
	private int minutes;
	private string pattern = "mm:ss";
	private string startTimer;
	private DateTime dateTime;
	
	private DateTime dateTimePauziran;
	private DateTime dateTimeReturn;
	TimeSpan interval;
	TimeSpan t1, t2;
	
	int pauziraneSekunde;
	
	void Awake() {
		// Clears saved pause data, so a fresh launch grants no lives for time spent closed.
		PlayerPrefs.DeleteKey("pausedTime");
		minutes = requiredMinutes - 1;
		
		DontDestroyOnLoad(gameObject);
		if(PlayerPrefs.HasKey("min")){
			PlayerPrefs.DeleteKey("min");
		}
		
		if(PlayerPrefs.HasKey("sec")){
			PlayerPrefs.DeleteKey("sec");
		}
	}
	
	// Use this for initialization
	void Start () {
		startTimer = string.Format("{0:00}:{1:00}", minutes, seconds);
	}

	/// <summary>
	/// Must be started by name so that StopCoroutine("decreaseSecond") can stop it.
	/// </summary>
	IEnumerator decreaseSecond(){
		// do countdown command while lives < maxLives...
		while(currentLives < 10){
			// update UI here...
			startTimer = string.Format("{0:00}:{1:00}", minutes, seconds);
			LivesTimer = startTimer;
			// update 1(one) second to countdown
			yield return new WaitForSeconds(1f);
			// decrease seconds
			seconds--;
			// if 1 minute reachs... reduce minute & reassign seconds
			if(seconds < 0 || (minutes == 0 && seconds == 1 && currentLives == 9)){
				minutes--;
				
				seconds = 59;
				
			}

			// if minutes countdown reachs... reassign minutes
			if(minutes < 0){
				minutes = requiredMinutes -1;
				currentLives ++;
			}
		}
		// lives regenerated... stop countdown
		LivesTimer = "FULL";
	}

	void OnApplicationFocus(bool focusStatus){
		if(focusStatus){
			// Dobijamo tren vreme kada se upari
			dateTimePauziran = DateTime.Now; 
			
			// Prebacujemo mm:ss u date
			DateTime.TryParseExact(LivesTimer, pattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime);
		}else{
			Debug.Log("Focus false");
		}
	}
	
	// Suprotno od onfocus
	void OnApplicationPause(bool hasPaused){
		if (hasPaused){
			StopCoroutine("decreaseSecond");
			Debug.Log("Ispauzirao se");
			// Vreme u trenutku kada se upauzira
			dateTimePauziran = DateTime.Now;

			// The pause moment is stored as a TimeSpan string so it can be read back with TryParse
			// on resume.
			t1 = new TimeSpan(DateTime.Now.Ticks);

			Debug.Log("pauzirano u: "+t1.ToString());
			pauziraneSekunde = DateTime.Now.Second;
			
			PlayerPrefs.SetString("pausedTime", t1.ToString());
			PlayerPrefs.Save();
		}else{
			// Vreme u trenutku kada se vraca
			t2 = new TimeSpan(DateTime.Now.Ticks);
			
			if(PlayerPrefs.HasKey("pausedTime")){
				TimeSpan.TryParse(PlayerPrefs.GetString("pausedTime"), out t1);
				Debug.Log("Vraceno u: "+t2.ToString());
				t2 = t2.Subtract(t1);
				Debug.Log("Razlika: "+t2.ToString());
				int pausedMinutes = (int)t2.TotalMinutes;
				int pausedSeconds = t2.Seconds; 

				Debug.Log("minutes: "+pausedMinutes+", seconds: "+pausedSeconds);

				// For example, a 47 minute pause grants 2 lives, clamped to 10. The remainder of 7
				// minutes comes off the timer.
				int livesToRefeelGotten = pausedMinutes / requiredMinutes;
				currentLives+=livesToRefeelGotten;
				currentLives = Mathf.Clamp(currentLives, 0, 10); 
				pausedMinutes = pausedMinutes%requiredMinutes;
				
				// Najpre oduzimamo sekunde paraleleno i resetujemo i ako je potrebno povecavamo currlives
				if(seconds - pausedSeconds >= 0){
					seconds = seconds - pausedSeconds;
				}else{
					seconds = 60 - (pausedSeconds - seconds);
					if(minutes == 0){
						minutes = requiredMinutes-1;
						currentLives++;
					}else{
						minutes --;
					}
					Debug.Log("asd: "+minutes);
				}
				
				// OVDE SE RESETUJE MINUTE I POVECA STEPEN DA JE NEGATIVAN
				if(minutes - pausedMinutes >= 0){
					minutes = minutes - pausedMinutes;
				}else{
					
					currentLives++;
					minutes = requiredMinutes + minutes - pausedMinutes;	
				}	
				// A timer that runs out adds a life, which the clamp above has not seen.
				currentLives = Mathf.Clamp(currentLives, 0, 10);
			}
			else{
				// Without a stored pause time, no time is credited.
				t2 = t1;
			}
			
			// At 10 lives the countdown is not restarted.
			if(currentLives == 10){
				LivesTimer = "FULL";
			}else{
				StartCoroutine("decreaseSecond");
			}
		}
	}
	
	void OnApplicationQuit(){
	}

	/// <summary>
	/// Shows or hides the lives bar's "Extension".
	/// </summary>
	void ToggleExtension(bool show){
		transform.Find("Extension").gameObject.SetActive(show);
	}
}
