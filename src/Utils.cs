/*
 * Static helpers shared by the screens: an epoch-millisecond clock, a star rating for an effect
 * value, a bounce-in animation for windows, money formatting with a scale word, and a random
 * level-up message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Utils {
    public static string[] levelUpTexts = new string[] {
        "BAAAAM!",
        "Gotcha!",
        "Impressive!",
        "Awesome investment!",
        "Spectacular!"
    };

    ///////////////////////////////////
	// Returns the number of milliseconds since 12:00am on January 1st, 1970 (UTC time zone). 
	///////////////////////////////////
	public static double Now() {
		double milliseconds;
		DateTime dt1970 = new DateTime(1970, 1, 1);
		// Converting to UTC makes the result independent of the device's time zone.
		DateTime current = DateTime.Now.ToUniversalTime();
		TimeSpan span = (current - dt1970);
		milliseconds = span.TotalMilliseconds;    
		return milliseconds;
	}

    ///////////////////////////////////
    // Calculates the rating for a convince quest
    ///////////////////////////////////
    public static int CalculateNumStars(float effect) {
        // Bands are inclusive at the top: an effect of 30 gives 3 stars, and anything above 100
        // gives 5.
        if (effect <= 10) {
            return 1;
        }
        else if (effect <= 25) {
            return 2;
        }
        else if (effect <= 40) {
            return 3;
        }
        else if (effect <= 100) {
            return 4;
        }

        return 5;
    }

    ///////////////////////////////////
    // Tweens a window target with a little bounce effect
    ///////////////////////////////////
    private static Hashtable windowEffect;
    /// <summary>
    /// The tween settings are built on the first call and reused by every later window.
    /// </summary>
    public static void ShowWindowEffect(GameObject target, float startScale = 1) {
        if (windowEffect == null) {
            windowEffect = new Hashtable();
            windowEffect.Add("scale", new Vector3(0.1f, 0.9f, 1));
            windowEffect.Add("rotation", new Vector3(0,0,-80));
            windowEffect.Add("time", 0.8f);
            windowEffect.Add("name", "window");
            windowEffect.Add("easeType", iTween.EaseType.easeOutElastic);
        }
        // Scale and rotation are reset first because ScaleFrom and RotateFrom animate from the
        // hashtable values back to the object's current ones.
        target.transform.localScale = new Vector3(startScale, startScale, 1);
        target.transform.rotation = new Quaternion();
        iTween.ScaleFrom(target, windowEffect);
        iTween.RotateFrom(target, windowEffect);
        SoundFX.PlaySound(1);
    }

    ///////////////////////////////////
    // A money amount as string vs a text representation (eg. "Million")
    ///////////////////////////////////
    public static Dictionary<string, string> FormatMoney(double money) {
        string qt;
        string txt;

        // Each band divides by its scale: 2,500,000 gives "2.500" with "million". Below a million
        // it uses two decimals and empty text, and the N format uses the current culture's
        // separators.
        if (money < 1000000) {
            qt = money.ToString("N2");
            txt = string.Empty;
        }
        else if (money < 1000000000) {
            qt = (money / 1000000).ToString("N3");
            txt = "million";
        }
        else if (money < 1000000000000) {
            qt = (money / 1000000000).ToString("N3");
            txt = "billion";
        }
        else if (money < 1000000000000000) {
            qt = (money / 1000000000000).ToString("N3");
            txt = "trillion";
        }
        else {
            qt = (money / 1000000000000000).ToString("N3");
            txt = "quadrillion";
        }

        Dictionary<string, string> result = new Dictionary<string, string>();
        result["quantity"] = qt;
        result["text"] = txt;
        return result;
    }

    ///////////////////////////////////
    // Get a fun message when something is done with success
    ///////////////////////////////////
    public static string GetRandomLevelUpMessage() {
        // The int overload of Range excludes its maximum, so every index it returns is valid.
        int rand = UnityEngine.Random.Range(0, levelUpTexts.Length);
        return levelUpTexts[rand];
    }
}
