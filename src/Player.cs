/*
 * Holds the shared player state for a run and reports it to Play Games. Health, score, kills and
 * headshots are static, so the weapons and ExitAndRestart change them directly, while Instance
 * exposes the cameras and score text. Each frame Update refreshes the HUD, switches to the death
 * camera once health reaches zero, and calls BodyCount and HeadPopper, which unlock an achievement
 * when a counter equals one of its thresholds.
 */
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    #region Unity Variables

    public Camera firstPerson;
    public Camera weaponCam;
    public Camera deathCam;
    public static Player Instance;
    public Text scoreText;
    public Text healthText;
    public Text gameOverText;
    public Text killsText;

    #endregion

    #region System Variables

    /// <summary>
    /// Health at or below zero is the death condition checked in Update; maxHealth is the value
    /// ExitAndRestart restores.
    /// </summary>
    public static float health = 100f;
    [SerializeField]
    public static List<GameObject> Weapons = new List<GameObject>();
    public static float maxHealth = 100f;
    public float gameOverTimer = 4f;
    public static int score = 0;
    public static int headShots;
    public static int bodyCount;
    public GooglePlayServiceManager playServiceManager;

    #endregion

    void Awake()
    {
        // Set first so other scripts reach the cameras and text through Instance; the first-person
        // and weapon cameras start on and the death camera off.
        Instance = this;
        firstPerson.enabled = true;
        deathCam.enabled = false;
        weaponCam.enabled = true;
    }

    public void Update()
    {
        // This branch runs on every frame while health stays at or below zero, so both leaderboard
        // reports are sent again each frame, not once.
        if (health <= 0)
        {
            gameOverTimer -= Time.deltaTime;
            gameOverText.text = "You're zombie food!";

            if (gameOverTimer <= 0)
            {
                // The message is written above and cleared here in the same frame, so once the
                // timer passes zero it no longer shows.
                gameOverText.text = string.Empty;
            }

            // Reports the static score; the callback only logs on success and does nothing on
            // failure.
            PlayGamesPlatform.Instance.ReportScore(score, "LEADERBOARD_SCORE_ID",
            (bool success) =>
            {
                if (success)
                {
                    Debug.Log("SUCCESS: HIGHSCORE REPORTED");
                }
            });

            PlayGamesPlatform.Instance.ReportScore(headShots, "LEADERBOARD_HEADSHOTS_ID",
            (bool success) =>
            {
                if (success)
                {
                    Debug.Log("SUCCESS: HEADSHOTS REPORTED");
                }
            });


            // Hands the view to the death camera; ExitAndRestart turns the first-person camera
            // back on.
            firstPerson.enabled = false;
            weaponCam.enabled = false;
            deathCam.enabled = true;
        }

        scoreText.text = "Score: " + score.ToString();
        healthText.text = "Health: " + health.ToString();
        killsText.text = "Kills: " + bodyCount.ToString();

        // Called every frame after the HUD update, so each threshold check below runs once per
        // frame.
        BodyCount();

        HeadPopper();
    }

    public void BodyCount()
    {

        // Achievements unlock on an exact value: if bodyCount goes from 0 to 2 between frames,
        // this check never sees 1. While the count stays at 1 the report repeats every frame, and
        // nothing is sent unless the local user is signed in.
        if (bodyCount == 1 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Progress of 100.0 asks for the achievement to be fully unlocked.
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_FIRST_BLOOD_ID", 100.0f, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("SUCCESS: ACHIEVEMENT REPORTED");
                }
            });
        }

        if (bodyCount == 5 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // The empty callback ignores the result.
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_GRUNT_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (bodyCount == 25 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_PRIVATE_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (bodyCount == 50 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_MASSHABITUAL_KILLER_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (bodyCount == 100 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_MASS_KILLER_ID", 100.0f, (bool success) =>
            {
            });
        }

    }

    public void HeadPopper()
    {

        // Same exact-value scheme as BodyCount, applied to headShots, which Fire raises when a
        // Head collider is hit.
        if (headShots == 5 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_BEHEADER_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 15 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_HEADHUNTER_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 30 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_BEHEADER_MASTER_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 50 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_HEAD_DIGGER_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 100 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_CUT_THROATER_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 150 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_CUT_THROAT_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 200 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_BEAST_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 300 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_HEADHUNTER_VETERAN_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 500 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_BEHEADER_VETERAN_ID", 100.0f, (bool success) =>
            {
            });
        }

        if (headShots == 1000 && PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_THE_BEHEADER_ID", 100.0f, (bool success) =>
            {
            });
        }

    }

}
