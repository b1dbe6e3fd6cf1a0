/*
 * Shows a punch score by counting up on screen in steps of 5 with a tick sound, then saves and
 * shows it as the best score if it beats the stored one. RegisterPunch starts a count, Update
 * advances it once per frame, and StopCounting runs when the count reaches the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class StrengthModeController : MonoBehaviour
{
    private bool _counting = false;
    public Text scoreText;

    private int _counter = 0;
    private int _score = 0;

    public Text bestScore;
    public AudioSource AudioSource;
    public AudioSource highscoreSound;


    private void OnEnable()
    {
        _counter = 0;
        _counting = false;
        scoreText.text = _score.ToString();
    }

    public void RegisterPunch(float points)
    {
        // A punch that arrives while a count is running is ignored.
        if (!_counting)
        {
            _counter = 0;
            _score = (int) points;
            _counting = true;
        }
    }


    private void Update()
    {
        if (_counting)
        {
            if (_counter < _score)
            {
                AudioSource.Play();
                _counter += 5;
                scoreText.text = _counter.ToString();
            }
            else
            {
                StopCounting();
                _counter = 0;
                _counting = false;
                // The counter can pass the score (score 12 shows 5, 10, 15), so the text is reset
                // to the exact score.
                scoreText.text = _score.ToString();
            }
        }
    }

    private void FixedUpdate()
    {
        if (_counting)
        {
            if (_counter < _score)
            {
                AudioSource.Play();
            }
            else
            {
                AudioSource.Stop();
            }
        }
    }
    
    private void StopCounting()
    {
       // A key that was never saved reads as 0, so any positive first score becomes the best.
       if (_score > PlayerPrefs.GetInt(GetFromPrefs.Type.StrenghtBestScore.ToString()))
       {
           if (!highscoreSound.isPlaying)
           {
               highscoreSound.Play();
           }
           PlayerPrefs.SetInt(GetFromPrefs.Type.StrenghtBestScore.ToString(), _score);
           bestScore.text = _score.ToString();
       }
    }
}
