/*
 * Drives branching dialog through one shared instance that holds the current step, the score and
 * pending choice or jump ids. DialogStart resets state and shows the first step. ClickNext then
 * opens a pending choice, takes a pending jump, or follows the previous step's nextId. JumpToStep
 * applies a chosen button's points and moves on. SetStep treats nextId 0 as failure and 1 as
 * success. CheckNextChoose looks ahead to decide whether fast-forward to the next choice is
 * offered.
 */
using UnityEngine;

public class DialogControl
{
    static DialogControl instance;

    private BaseObject prevStep;
    private int preScore;

    public int score;
    private int chooseID;
    private int directID;
    private int preChooseID;
    private int fastChooseID;

    private DialogControl()
    {

    }

    public static DialogControl Instance
    {
        get {
            if (instance == null)
            {
                instance = new DialogControl();
            }
            return instance;
        }
    }

    public void ClickNext()
    {
        if (chooseID > 0)
        {
            ShowChoose(chooseID);
            chooseID = 0;
            return;
        }

        if (directID > 0)
        {
            SetStep(directID);
            directID = 0;
            return;
        }

        // With nothing pending, the flow follows the last ordinary step, set by DialogStart or
        // SetStep.
        SetStep(prevStep.nextId);
    }

    void SetStep(int id)
    {
        BaseObject step = PlotData.GetBaseEvent(id);
        // A step with a choice opens it before its nextId is checked; only the final branch
        // updates prevStep.
        if (step.chooseID > 0)
        {
            ShowChoose(step.chooseID);
        }
        else if (step.nextId == 0)
        {
            GameFails();
        }
        else if (step.nextId == 1)
        {
            GameSuccess();
        }
        else
        {
            ViewDialog.ShowStep(step, prevStep);

            // "0" means no event; ids the event sets take effect on the following ClickNext.
            if (step.eventId != "0")
            {
                EventHandle(step.eventId);
            }

            prevStep = step;

        }
    }

    void ShowChoose(int id)
    {
        preChooseID = id;
        PlotData.SetChooseProgress(id);
        ViewChoose.Open(id);
    }

    void EventHandle(string id)
    {
        // Format is type&threshold&idIfMet&idIfNotMet: type 1 and 3 queue a direct jump, type 2
        // queues a choice.
        string[] parts = id.Split('&');
        int threshold = int.Parse(parts[1]);
        if (parts[0] == "1")
        {
            if (this.score >= threshold)
            {
                directID = int.Parse(parts[2]);
            }
            else
            {
                directID = int.Parse(parts[3]);
            }
        }
        else if (parts[0] == "2")
        {
            if (this.score >= threshold)
            {
                chooseID = int.Parse(parts[2]);
            }
            else
            {
                chooseID = int.Parse(parts[3]);
            }
        }
        else if (parts[0] == "3")
        {
            // Above 100, only the last two digits count: 1234 gives 34, 150 gives 50, while
            // exactly 100 stays 100.
            int temp = this.score;
            if (temp > 100)
            {
                string s = temp.ToString();
                temp = int.Parse(s.Substring(s.Length - 2, 2));
            }
            if (temp >= threshold)
            {
                directID = int.Parse(parts[2]);
            }
            else
            {
                directID = int.Parse(parts[3]);
            }
        }
    }

    public void DialogStart(int id)
    {
        score = 0;
        chooseID = directID = preChooseID = preScore = 0;
        prevStep = PlotData.GetBaseEvent(id);
        ViewDialog.ShowBegin(prevStep);
        CheckNextChoose(id);
    }

    public void JumpToStep(int btnId)
    {
        chooseID = directID = 0;
        BtnObject btn = PlotData.GetBtn(btnId);
        // preScore keeps only this button's points so BackFlow can subtract them.
        score += btn.score;
        preScore = btn.score;
        PlotData.SetBtnProgress(btnId);
        SetStep(btn.nextId);
        CheckNextChoose(btn.nextId);
        // SetStep leaves prevStep unchanged for choices and endings, so the music then comes from
        // the earlier step.
        SoundManage.MusicPlay(prevStep.musicId);
        ViewDebug.ShowScore(score);
    }

    void CheckNextChoose(int id)
    {
        // No fast-forward look-ahead runs in the first plot.
        if (PlotManage.Instance.isFirstPlot()) return;
        BaseObject nextStep = PlotData.GetBaseEvent(id);
        if (nextStep.chooseID > 0)
        {
            fastChooseID = nextStep.chooseID;
            if (MainControl.DebugModel)
            {
                ViewDialog.ShowFastForward(true);
            }
            else if (PlotData.ChooseVailable(nextStep.chooseID))
            {
                ViewDialog.ShowFastForward(true);
            }
            else
            {
                ViewDialog.ShowFastForward(false);
            }
        }
        else if (nextStep.nextId == 2)
        {
            Debug.Log("curStep.eventId:"+nextStep.eventId);
            string[] parts = nextStep.eventId.Split('&');
            int threshold = int.Parse(parts[1]);
            if (parts[0] == "1")
            {
                if (this.score >= threshold)
                {
                    CheckNextChoose(int.Parse(parts[2]));
                }
                else
                {
                    CheckNextChoose(int.Parse(parts[3]));
                }
            }
            else if (parts[0] == "2")
            {
                if (this.score >= threshold)
                {
                    fastChooseID = int.Parse(parts[2]);       
                }
                else
                {
                    fastChooseID = int.Parse(parts[3]);
                }
                ViewDialog.ShowFastForward(MainControl.DebugModel || PlotData.ChooseVailable(fastChooseID));
            }
        }
        else if (nextStep.nextId < 10)
        {
            ViewDialog.ShowFastForward(false);
        }
        else
        {
            CheckNextChoose(nextStep.nextId);
        }
    }

    void GameSuccess()
    {
        PlotManage.Instance.PlotPass();
    }

    void GameFails()
    {
        PlotManage.Instance.GameFail();
    }

    public void QuitGame()
    {
        score = 0;
        PlotManage.Instance.QuitGame();
    }

    public void BackFlow()
    {
        // Reopens the last choice and takes the last answer's points back once.
        if (preChooseID == 0) return;
        ShowChoose(preChooseID);
        score = score - preScore;
        preScore = 0;
    }

    public void FastForward()
    {
        // Uses the choice found by the last CheckNextChoose run.
        ShowChoose(fastChooseID);
    }

    public void DirectJump(int id)
    {
        SetStep(id);
    }

}
