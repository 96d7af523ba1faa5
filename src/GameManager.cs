/*
 * Acts as the scene controller, reached through a singleton that is found lazily. It caches the UI
 * gauges and goal text, raises the reset event when R is pressed, and shows a goal message once
 * per attempt. Other scripts subscribe to OnReFreeKick in their Awake or Start, and the handlers
 * run in subscription order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private static GameManager m_instance;
    public static GameManager instance
    {
        get
        {
            // The instance is found on first access rather than assigned, so callers in other
            // scripts' Awake methods still get the object.
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }

            return m_instance;
        }
    }

    public Image powerGauge { get;  private set; } //Public과 Private set을 나눠서 외부에서는 get, 자신에서는 set
    public Image rotateGauge { get; private set; }

    public bool isFreeKick { get; private set; }
    private bool isGoal;

    private Text goalText;
    private GameObject helpPanel;
    private float goalTextTime;

    public delegate void ReFreeKick();
    public event ReFreeKick OnReFreeKick;
    
    

    private void Awake()
    {
        // These are located by child index under Canvas, so reordering the Canvas hierarchy
        // changes which Image is used.
        powerGauge = GameObject.Find("Canvas").transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>();
        rotateGauge = GameObject.Find("Canvas").transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>();
        goalText = GameObject.Find("Canvas").transform.Find("GoalText").GetComponent<Text>();
        helpPanel = GameObject.Find("Canvas").transform.Find("Panel").gameObject;
        isGoal = false;
        isFreeKick = true;
        goalTextTime = 0;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            if (OnReFreeKick != null)
            {
                isGoal = false;
                OnReFreeKick();
            }
        }
    }

    public void StartGoalText()
    {
        
        // isGoal blocks repeat messages from later net triggers until R clears it.
        if(!isGoal)
        {
            StartCoroutine(StartCoroutineGoalText());
            isGoal = true;
        }
        
    }

    IEnumerator StartCoroutineGoalText()
    {
        while (goalTextTime < 1.5f)
        {
            goalText.gameObject.SetActive(true);
            
            goalTextTime += Time.deltaTime;

            // The font grows one point per frame until it reaches 51, then holds there for the
            // rest of the 1.5 seconds.
            if(goalText.fontSize <= 50)
            {
                goalText.fontSize += 1;
            }

            yield return null;
        }

        goalText.gameObject.SetActive(false);
        goalTextTime = 0;
        goalText.fontSize = 1;
    }

    public void SetHelpPanel()
    {
        if(helpPanel.activeSelf)
        {
            helpPanel.SetActive(false);
        }
        else
        {
            helpPanel.SetActive(true);
        }
    }
}
