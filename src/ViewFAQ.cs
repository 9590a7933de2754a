/*
 * Runs a ten-question quiz: each question shows three answers, a click marks it right or wrong,
 * and after two seconds the next question or the result panel appears. Progress and the number of
 * correct answers live in PlayerPrefs as FAQNum and FAQCount, so a quiz resumes where it stopped
 * and a finished one shows only Bottom. Closing the result sends the count through
 * HTTPSend.FAQEnd, and the gold in the reply updates PlayerInfo and the nav view.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ViewFAQ : MonoBehaviour
{
    private static bool isInit;
    private static GameObject Panel;
    private static GameObject Content;
    private static GameObject ResultPanel;
    private static GameObject Bottom;

    private static UILabel QuestionText;
    private static UILabel[] SelectText = new UILabel[3];
    private static Transform[] btns = new Transform[3];

    private static FAQObject FAQ;
    private static FAQContent Question;
    private static FAQContent[] Choose = new FAQContent[3];

    private static GameObject Correct;
    private static GameObject Wrong;
    private static GameObject fade;

    /// <summary>
    /// Index of the current question from 0 to 10; 10 means the quiz is done.
    /// </summary>
    private static int Number = 0;
    /// <summary>
    /// Count of correct answers, kept in PlayerPrefs "FAQCount" beside "FAQNum"; it is sent in Close.
    /// </summary>
    public static int Count = 0;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        // Both counters are reloaded on every Open, replacing the in-memory values with the saved
        // ones.
        Number = PlayerPrefs.GetInt("FAQNum",0);
        Count = PlayerPrefs.GetInt("FAQCount",0);
        if (Number >= 10)
        {
            Content.SetActive(false);
            Bottom.SetActive(true);
            return;
        }
        // FAQManage.GetNum maps the question's position to a FAQ id.
        ShowQuestion(FAQManage.GetNum(Number));
    }

    private static void Init()
    {
        if (!isInit)
        {
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("NavPanel/FAQPanel").gameObject;
        Content = Panel.transform.Find("Content").gameObject;
        ResultPanel = Panel.transform.Find("ResultPanel").gameObject;
        Bottom = Panel.transform.Find("Bottom").gameObject;
        Transform btnsParent = Content.transform.Find("Btns");
        QuestionText = Content.transform.Find("Text/Label").GetComponent<UILabel>();
        fade = Content.transform.Find("Fade").gameObject;
        UIButton btn = ResultPanel.transform.Find("FAQResult/Btn_Close").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, Close);
        for (int i = 0; i < 3; i++)
        {
            btns[i] = btnsParent.Find("Btn_" + i);
            SelectText[i] = btns[i].Find("Label").GetComponent<UILabel>();
            EventDelegate.Set(btns[i].GetComponent<UIButton>().onClick, JumpToNext);
        }
        }
    }

    private static void ShowQuestion(int id)
    {
        UILabel label = Content.transform.Find("Text/QuestionNumb").GetComponent<UILabel>();
        FAQ = FAQManage.GetFAQObject(id);
        // The question text is looked up with the FAQ's own id, and the three answers with ans_a,
        // ans_b and ans_c.
        Question = FAQManage.GetFAQContent(FAQ.id);

        Choose[0] = FAQManage.GetFAQContent(FAQ.ans_a);
        Choose[1] = FAQManage.GetFAQContent(FAQ.ans_b);
        Choose[2] = FAQManage.GetFAQContent(FAQ.ans_c);

        SelectText[0].text = Choose[0].text;
        SelectText[1].text = Choose[1].text;
        SelectText[2].text = Choose[2].text;
        QuestionText.text = Question.text;

        // Number is zero-based, so the first question shows 1/10.
        label.text = "第  " + (Number + 1) + "/10  题";
        QuestionText.GetComponent<TypewriterEffect>().ResetToBeginning(QuestionText.text);

        for (int i = 0; i < 3; i++)
        {
            btns[i].DOScale(Vector3.zero, 0.3f).From().SetDelay(i * 0.2f);
        }
    }

    private static void JumpToNext()
    {
        // Buttons are named Btn_0 to Btn_2; Substring(4) drops "Btn_", so Btn_2 gives answer index
        // 2.
        int select = int.Parse(UIButton.current.name.Substring(4));
        
        // The marks under the clicked button are kept in statics so wait can hide them again.
        Correct = UIButton.current.transform.Find("Correct").gameObject;
        Wrong = UIButton.current.transform.Find("Wrong").gameObject;
        // The fade object stays on until wait shows the next question.
        fade.SetActive(true);

        if (Choose[select].IsCorrect)
        {
            Count++;
            SoundManage.SoundPlay("sound_right");
            Correct.SetActive(true);
            Correct.transform.DOScale(Vector3.zero, 0.3f).From().SetDelay(select * 0.2f);
        }

        if (!Choose[select].IsCorrect)
        {
            SoundManage.SoundPlay("sound_no");
            Wrong.SetActive(true);
            Wrong.transform.DOScale(Vector3.zero, 0.3f).From().SetDelay(select * 0.2f);
        }
        // Runs wait through CoroutineRunner, since these static methods have no instance to call
        // StartCoroutine on.
        CoroutineRunner.StartCoroutineRunner(wait(2.0f));
    }

    private static IEnumerator wait(float time)
    {
        // Progress is counted and saved before the delay, so leaving during the two seconds still
        // keeps this answer.
        Number++;
        PlayerPrefs.SetInt("FAQNum", Number);
        PlayerPrefs.SetInt("FAQCount", Count);
        // After the tenth answer the result panel shows instead of another question.
        if (Number == 10)
        {
            yield return new WaitForSeconds(time);
            ShowResult();
            yield break;
        }
        yield return new WaitForSeconds(time);
        ShowQuestion(FAQManage.GetNum(Number));
        fade.SetActive(false);
        Correct.SetActive(false);
        Wrong.SetActive(false);
    }

    private static void ShowResult()
    {
        UILabel titleLabel = ResultPanel.transform.Find("FAQResult/LabelTitle").GetComponent<UILabel>();
        UILabel countLabel = ResultPanel.transform.Find("FAQResult/LabelCount").GetComponent<UILabel>();

        titleLabel.text = "恭喜您答对了" + Count + "题";
        countLabel.text = "获得：         x" + Count;
        ResultPanel.SetActive(true);
    }

    private static void Close()
    {
        // The panels change only in FAQResult, which runs when the reply arrives.
        HTTPSend.FAQEnd(Count, FAQResult);
    }

    private static void FAQResult(Hashtable table)
    {
        // The reply's "gold" entry is parsed as an int and passed to PlayerInfo.SetGold.
        int gold = int.Parse(table["gold"].ToString());
        PlayerInfo.SetGold(gold);
        ViewNav.InfoUpdate();
        ResultPanel.SetActive(false);
        Bottom.SetActive(true);
        Content.SetActive(false);

    }
}
