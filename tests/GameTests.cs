/*
 * xUnit tests that play the game through Host. Each test loads a scene, steps frames of 0.25 s,
 * clicks buttons directly, and checks Text contents, panel visibility and private Quiz fields read
 * by reflection. Right() works out the correct button from the word data, so the tests don't rely
 * on random question order. Host.Scene and the engine's frame, time and input state are static and
 * shared, so the assembly attribute turns off parallel tests.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static T Get<T>(string name) { return (T)Host.Scene[name]; }
    /// <summary>
    /// Reads a non-public instance field of the current Quiz. A misspelt name makes GetField return
    /// null, so the test fails with a NullReferenceException.
    /// </summary>
    static object Field(string name) { return typeof(Quiz).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Host.Scene["Quiz"]); }

    static void Run(float seconds)
    {
        // Whole 0.25 s frames until the span is covered, rounding up: 0.3 runs two frames, 0.5 s
        // in all.
        for (; seconds > 0; seconds -= 0.25f) MonoBehaviour.RunFrame(0.25f);
    }

    static void StartMain(int quiztype = 1)
    {
        Host.Quiztype = quiztype;
        Host.Load("Main");
        // 3.75 s is 15 frames, which is when CountdownThenFirstQuestion shows the first question
        // appearing.
        Run(3.75f);
    }

    // The button that holds the right answer to the question shown, by the shipped word data.
    static int Right()
    {
        var question = Text("Quiztext");
        // The first word whose English or Japanese list holds the question exactly. The answer is
        // the other list's entry at the same index, so both lists must pair up by position.
        var word = Get<Word[]>("words").First(w => w.English.Contains(question) || w.Japanese.Contains(question));
        var answer = word.English.Contains(question) ? word.Japanese[word.English.IndexOf(question)] : word.English[word.Japanese.IndexOf(question)];
        // The answer must be on exactly one button, or picking "the" right button would be
        // ambiguous.
        Assert.Single(Get<Text[]>("buttontext"), t => t.text == answer);
        return Array.FindIndex(Get<Text[]>("buttontext"), t => t.text == answer);
    }

    /// <summary>
    /// Clicks the button directly, skipping the panel checks Host.Type makes on typed digits.
    /// </summary>
    static void Press(int choice) { Get<Button[]>("button")[choice].onClick.Invoke(); }

    [Fact]
    public void TitleStartLoadsMain()
    {
        Host.Load("Title");
        Get<Button>("Start").onClick.Invoke();
        // The Start click reloads the shared Scene, so a "Quiz" entry proves Main was built.
        Assert.IsType<Quiz>(Host.Scene["Quiz"]);
    }

    [Fact]
    public void CountdownThenFirstQuestion()
    {
        Host.Load("Main");
        var shown = "";
        for (int frame = 0; frame < 16; frame++)
        {
            MonoBehaviour.RunFrame(0.25f);
            // Logs the frame index each time the countdown text changes. "0:3 4:2 8:1 12:Start 14:
            // " means one count per second (four frames each), with "Start" shown for two frames
            // before the text clears.
            if (!shown.EndsWith(":" + Text("StartCounttext") + " ")) shown += frame + ":" + Text("StartCounttext") + " ";
            // The white panel is up exactly as long as no question is shown.
            Assert.Equal(Text("Quiztext") == "", Active("WhitePanel"));
        }
        Assert.Equal("0:3 4:2 8:1 12:Start 14: ", shown);
        Assert.NotEqual("", Text("Quiztext"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void QuestionHasItsAnswerOnOneButton(int quiztype)
    {
        StartMain(quiztype);
        var words = Get<Word[]>("words");
        // Type 1 asks an English word and offers Japanese choices; type 2 is the reverse.
        Assert.Contains(words, w => (quiztype == 1 ? w.English : w.Japanese).Contains(Text("Quiztext")));
        Assert.All(Get<Text[]>("buttontext"), t => Assert.Contains(words, w => (quiztype == 1 ? w.Japanese : w.English).Contains(t.text)));
        Press(Right());
        Assert.True(Active("Circle"));
    }

    [Fact]
    public void RightAnswerScoresThenNextQuestion()
    {
        StartMain();
        var right = Right();
        var answer = Get<Text[]>("buttontext")[right].text;
        Press(right);
        // A second click on the same question must not score again: the score stays at 100 and the
        // streak at 1.
        Press(right);
        Run(0.25f);
        Assert.Equal(answer, Text("Answertext"));
        Assert.Equal("100", Text("Scoretext"));
        Assert.Equal(1, Field("collectcount"));
        Run(1);
        Assert.False(Active("Circle"));
        Assert.Equal("", Text("Answertext"));
    }

    [Fact]
    public void WrongAnswerResetsStreakAndTakesHeart()
    {
        StartMain();
        Press(Right());
        Run(1);
        // Captured before the wrong click, because the answer text must then show the right
        // answer.
        var answer = Get<Text[]>("buttontext")[Right()].text;
        Press((Right() + 1) % 4);
        Assert.True(Active("X"));
        Assert.Equal(answer, Text("Answertext"));
        Assert.Equal(0, Field("collectcount"));
        // One miss takes HP from 3 to 2 and removes one active Hart object.
        Assert.Equal(2, Field("HP"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Hart").Length);
        // Two more misses, a second apart, use up the last hearts; 0.75 s later the Total panel is
        // up.
        for (int miss = 0; miss < 2; miss++)
        {
            Run(1);
            Press((Right() + 1) % 4);
        }
        Run(0.75f);
        Assert.True(Active("Total"));
    }

    [Fact]
    public void StreakBonuses()
    {
        StartMain();
        for (int i = 1; i <= 15; i++)
        {
            var time = (float)Field("time");
            Press(Right());
            Run(1);
            if (i == 3) Assert.Equal("3連続正解!", Text("Collectcounttext"));
            // Five right answers at 100 each would be 500, so 600 includes a streak bonus.
            if (i == 5) Assert.Equal("600", Text("Scoretext"));
            // The 15th right answer adds 15 s, and the 1 s run afterwards takes one off.
            if (i == 15) Assert.Equal(time + 15 - 1, (float)Field("time"));
        }
    }

    [Fact]
    public void TimeUpShowsTotalAndFreezes()
    {
        StartMain();
        Press(Right());
        Run(1);
        Press(Right());
        Run(1);
        Press((Right() + 1) % 4);
        Run(60);
        Assert.True(Active("Total"));
        Assert.Equal("400", Text("LastScoretext"));
        var time = (float)Field("time");
        Run(1);
        // Once Total is shown, timeScale is 0, so further frames leave the remaining time
        // unchanged.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(time, (float)Field("time"));
    }

    [Fact]
    public void RetryStartsMainAgain()
    {
        StartMain();
        Press(Right());
        // 62 s outlasts the 60 s limit, so the Total panel and its Retry button are up.
        Run(62);
        Get<Button>("Retry").onClick.Invoke();
        Run(0.25f);
        Assert.Equal("0", Text("Scoretext"));
        Assert.Equal("3", Text("StartCounttext"));
        // Retry must reset the score, restart the countdown at 3 and unfreeze time.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QKeyQuits()
    {
        StartMain();
        // The key counts as down only during the next frame, then Input.EndFrame clears it.
        Input.Press(KeyCode.Q);
        Run(0.25f);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void SentenceHasTitleLenghSentencesAndClosing()
    {
        Host.Mainnoun = "cat";
        Host.Lengh = 4;
        Host.Load("Sentence");
        Run(2);
        var sentence = Get<Sentence>("Sentence");
        Assert.Equal("What is the cat ?", sentence.Tittle);
        // Lengh 4 gives four body sentences plus the closing one, counted by their '.' or '?'
        // ends.
        Assert.Equal(5, sentence.sentence.Count(c => c == '.' || c == '?'));
        Assert.Matches(@"[.?]Finally I think \w+ \w+ on the above\.$", sentence.sentence);
    }

    [Fact]
    public void WordAssetsHavePairedLists()
    {
        Host.Load("Main");
        Assert.Equal(5, Get<Word[]>("words").Length);
        // Right() maps answers between the lists by index, so each list must be non-empty and the
        // same length as its pair.
        Assert.All(Get<Word[]>("words"), w => Assert.True(w.English.Count > 0 && w.English.Count == w.Japanese.Count));
    }
}
