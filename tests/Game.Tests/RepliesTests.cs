using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// Server replies that reach their views under the ids their listeners give, in the shared world.
[Collection(World.Name)]
public class RepliesTests : InTheWorld
{
    public RepliesTests(World world) : base(world)
    {
    }

    // The palace exam: the server's verdict (898) marks the right answer when the time ran out, the wrong one chosen and
    // the right one, or the right one chosen alone, and asks for the next question (896), which opens with no choice and
    // takes an answer.
    [Fact]
    public void PalaceExamMarksTheAnswersAndAsksForTheNextQuestion()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        string group = "AnswerPalacelView/Panel/bg/answerGroup/toggle_";
        Question(0);
        Verdict(3, 2);
        Question(1);
        Assert.Contains(group + "0: toggle off", Show());
        Type("set " + group + "0 true", "frames 10");
        Requested("897: " + role + " | 2 | 1");
        Verdict(2, 0, 1);
        Question(2);
        Type("set " + group + "2 true", "frames 10");
        Requested("897: " + role + " | 1 | 3");
        Verdict(3, 2);
        Receive(GS2CPackType.RESPONSE_EXAM_PALACE, new ExamNationalData { Result = -1, CurIndex = 20 });
        Assert.StartsWith("view MainUIView", Show("frames 20"));
    }

    void Question(int index)
    {
        Receive(GS2CPackType.RESPONSE_EXAM_PALACE, new ExamNationalData { Result = 0, QuestionType = 2, QuestionList = new List<int> { 1, 2, 1 }, CurIndex = index, LeftTime = 30 });
        Type("frames 10");
    }

    // The verdict shows the marks of the answers given, hides the others, and the next question is asked 2 s later.
    void Verdict(int right, params int[] marked)
    {
        int asked = Requests(896).Count;
        Receive(898, new ExamNationalAnswerData { QuestionType = 2, RightAnswer = right });
        string shown = Show();
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(System.Array.IndexOf(marked, i) < 0, shown.Contains("AnswerPalacelView/Panel/bg/answerGroup/toggle_" + i + "/imgResult: hidden"));
        }
        Until(() => Requests(896).Count > asked, 90);
        Assert.Equal(asked + 1, Requests(896).Count);
    }
}
