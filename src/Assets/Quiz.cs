/*
 * Runs a timed four-choice vocabulary quiz. A coroutine counts down before play begins. Each round
 * then shows a Word entry in one language and fills four buttons with the other language, wiring
 * exactly one button to Collect and the rest to Miss. Collect or Miss clears every button
 * listener, updates the streak, score, time or HP, and schedules Nextquiz one second later to
 * start the next round. Update drains the timer each frame and calls GameSet once time or HP runs
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Quiz : MonoBehaviour
{
    [SerializeField] Text Quiztext;
    [SerializeField] Text Answertext;
    [SerializeField] Text Scoretext;
    [SerializeField] Text LastScoretext;
    [SerializeField] Text Collectcounttext;
    [SerializeField] Text StartCounttext;
    [SerializeField] Text[] buttontext;
    [SerializeField] GameObject Circle;
    [SerializeField] GameObject X;
    [SerializeField] GameObject HartO;
    [SerializeField] GameObject Total;
    [SerializeField] GameObject Ray;
    [SerializeField] GameObject WhitePanel;
    [SerializeField] string English;
    [SerializeField] string Japanese;
    [SerializeField] Word[] words;
    [SerializeField] Button[] button;
    [SerializeField] int answerid;
    [SerializeField] float maxtime;
    /// <summary>
    /// Counts down from maxtime; Collect can raise it above maxtime.
    /// </summary>
    [SerializeField] float time;
    [SerializeField] Image timeimage;
    [SerializeField] int score;
    [SerializeField] int scoreplus;
    [SerializeField] int HP;
    /// <summary>
    /// Current run of correct answers; Miss resets it to zero.
    /// </summary>
    [SerializeField] int collectcount;
    /// <summary>
    /// Best streak this game, which GameSet turns into bonus points.
    /// </summary>
    [SerializeField] int highcollectcount;
    [SerializeField] int quiztype;// 1=E→J 2=J→E
    int random;
    bool Isgamestart;
    [SerializeField] AudioSource audio;
    [SerializeField] AudioClip clip1;
    [SerializeField] AudioClip clip2;

    public List<string> Japaneselist;
    public List<string> Englishlist;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        time = maxtime;
        // GameSet sets the time scale to zero and Retry reloads the scene, so the scale must be
        // restored here or a retried game would stay frozen.
        Time.timeScale = 1.0f;
        StartCounttext.text = "3";
        yield return new WaitForSeconds(1.0f);
        StartCounttext.text = "2";
        yield return new WaitForSeconds(1.0f);
        StartCounttext.text = "1";
        yield return new WaitForSeconds(1.0f);
        StartCounttext.text = "Start";
        yield return new WaitForSeconds(0.5f);
        StartCounttext.text = "";
        // The first question and its button listeners are set only after the countdown ends.
        WhitePanel.SetActive(false);
        GameStart();
    }

    // Update is called once per frame
    void Update()
    {
        // Fill is taken before this frame's decrement: with maxtime 60 and time 30 the bar shows
        // half.
        timeimage.fillAmount = time / maxtime;
        if (Isgamestart)
        {
            // The timer runs only after GameStart, so the countdown costs no play time.
            time -= Time.deltaTime;
        }
        Scoretext.text = score.ToString();

        // The end screen appears half a second after time or HP reaches zero, so the last answer's
        // feedback stays visible first.
        if (time <= 0 || HP <= 0)
        {
            Invoke(nameof(GameSet),0.5f);
        }

        if (collectcount >= 3)
        {
            Collectcounttext.text = collectcount + "連続正解!";
        }
        else
        {
            Collectcounttext.text = "";
        }

        // Keeps the best streak, so a Miss resetting collectcount does not lower it.
        if (collectcount >=highcollectcount)
        {
            highcollectcount = collectcount;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            Quit();
        }
    }

    private void GameStart()
    {

        Isgamestart = true;
        LetQuiz();
    }

    private void LetQuiz()
    {
        if (quiztype == 1)
        {
            // answerid picks the Word asset and num picks the entry in it. The same index reads
            // both lists, so each asset's Japanese list must be at least as long as its English
            // list.
            answerid = Random.Range(0, words.Length);
            int num = Random.Range(0, words[answerid].English.Count);
            English = words[answerid].English[num];
            Japanese = words[answerid].Japanese[num];
            Quiztext.text = English;

            // Every slot first gets a wrong answer. Both arrays need at least four elements, and
            // wrong answers may repeat one another.
            for (int i = 0; i < 4; i++)
            {
                random = Random.Range(0, words.Length);
                buttontext[i].text = words[random].Japanese[Random.Range(0, words[random].Japanese.Count)];
                // Rerolls until the text differs from the answer; if no entry differs, this loop
                // never ends.
                while (buttontext[i].text == Japanese)
                {
                    random = Random.Range(0, words.Length);
                    buttontext[i].text = words[random].Japanese[Random.Range(0, words[random].Japanese.Count)];
                }
                button[i].onClick.RemoveAllListeners();
                button[i].onClick.AddListener(Miss);
            }
            // One random slot is then overwritten with the answer and rewired from Miss to
            // Collect.
            random = Random.Range(0, 4);
            buttontext[random].text = Japanese;
            button[random].onClick.RemoveAllListeners();
            button[random].onClick.AddListener(Collect);
        }

        // Same steps with the languages swapped; any other quiztype leaves the buttons unchanged.
        if (quiztype == 2)
        {
            answerid = Random.Range(0, words.Length);
            int num = Random.Range(0, words[answerid].English.Count);
            English = words[answerid].English[num];
            Japanese = words[answerid].Japanese[num];
            Quiztext.text = Japanese;

            for (int i = 0; i < 4; i++)
            {
                random = Random.Range(0, words.Length);
                buttontext[i].text = words[random].English[Random.Range(0, words[random].English.Count)];
                while (buttontext[i].text == English)
                {
                    random = Random.Range(0, words.Length);
                    buttontext[i].text = words[random].English[Random.Range(0, words[random].English.Count)];
                }
                button[i].onClick.RemoveAllListeners();
                button[i].onClick.AddListener(Miss);
            }
            random = Random.Range(0, 4);
            buttontext[random].text = English;
            button[random].onClick.RemoveAllListeners();
            button[random].onClick.AddListener(Collect);
        }
    }

    private void Hart()
    {
        // Removes one object tagged Hart per miss, so the hearts shown shrink with HP.
        Destroy(GameObject.FindWithTag("Hart"));
    }

    public void Collect()
    {
        // Clearing listeners stops further clicks from counting during the one-second feedback.
        for (int i = 0; i < 4; i++)
        {
            button[i].onClick.RemoveAllListeners();
        }
        if (quiztype == 1)
        {
            Answertext.text = Japanese;
        }
        if (quiztype == 2)
        {
            Answertext.text = English;
        }
        Circle.SetActive(true);
        Ray.SetActive(true);
        collectcount++;

        // Bonuses stack with the base 100 below. A 10th straight correct answer gives 200 points,
        // and the 15th gives 200 points plus 15 seconds.
        if (collectcount != 0 && collectcount % 5 == 0)
        {
            score += 100;
        }

        if (collectcount != 0 && collectcount % 15 == 0)
        {
            time += 15;
        }

        score += 100;
        audio.PlayOneShot(clip1, 1.0f);
        Invoke(nameof(Nextquiz), 1.0f);
    }

    public void Miss()
    {
        for (int i = 0; i < 4; i++)
        {
            button[i].onClick.RemoveAllListeners();
        }
        if (quiztype == 1)
        {
            Answertext.text = Japanese;
        }
        if (quiztype == 2)
        {
            Answertext.text = English;
        }
        collectcount = 0;
        X.SetActive(true);
        Ray.SetActive(true);
        HP--;
        Hart();
        audio.PlayOneShot(clip2, 1.0f);
        Invoke(nameof(Nextquiz), 1.0f);
    }

    public void Nextquiz()
    {
        Circle.SetActive(false);
        Ray.SetActive(false);
        X.SetActive(false);
        Answertext.text = "";
        LetQuiz();
    }

    private void GameSet()
    {
        Circle.SetActive(false);
        X.SetActive(false);
        Total.SetActive(true);
        Answertext.text = "";
        // Adds 100 per step of the best streak: score 1500 with a best streak of 7 shows 2200.
        LastScoretext.text = (score + highcollectcount * 100).ToString();
        // A zero time scale makes Time.deltaTime zero, which stops the timer.
        Time.timeScale = 0f;
    }

    public void Retry()
    {
        // Reloading resets every field to its serialized value and reruns the countdown.
        SceneManager.LoadScene("Main");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
