/*
 * Draws an enemy health bar whose main sprite width is totalWidth times the health fraction, with
 * a divider line for every EnemySplitAmount of health. FillHealth sets maximum and current health
 * and lays out the lines. SubtractHealth lowers health, and EnterFrame refills it while the bar is
 * active.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelEnemyHealthBar : MonoBehaviour
{
    public float totalWidth;
    public float tipWidth;

    // Main
    public SpriteRenderer Progress_Main;

    // Lines
    public int lineCount;
    public Transform Container_Lines;
    public List<Transform> arrayLines;

    // Variables
    public float healthMax;
    public float healthValue;
    public float fillRate;

    public bool active;
    void Start()
    {

    }

    public void CreateLines(int count)
    {
        // 線の幅
        Transform first = arrayLines[0];
        // The local tipWidth hides the field; the line sprite's width is turned into health units
        // and widened by 20%, e.g. 0.1 / 2 * 100 * 1.2 = 6.
        SpriteRenderer sr = first.GetComponent<SpriteRenderer>();
        float tipWidth = sr.size.x;
        tipWidth /= totalWidth;
        tipWidth *= healthMax;
        tipWidth *= 1.2f;

        // With 100 health and a split of 25 this gives 4 lines.
        lineCount = (int)(healthMax / ManagerGame.Instance.GameStats.EnemySplitAmount);

        float rate = ManagerGame.Instance.GameStats.EnemySplitAmount / healthMax;

        float remain = healthMax - (int)ManagerGame.Instance.GameStats.EnemySplitAmount * lineCount;

        // A last line closer to the bar's end than one line width is dropped: remain 0 <= 6 leaves
        // 3 lines, while 110 health leaves remain 10 and keeps 4.
        if(remain <= tipWidth)
        {
            lineCount --;
        }

        // Hides every line first, so lines left over from a larger earlier count stay hidden.
        for(int i = 0; i < arrayLines.Count; i++)
        {
            arrayLines[i].gameObject.SetActive(false);
        }

        // 線の数だけPrefabを作り配置する。
        float px = rate * totalWidth;

        Transform tx = first;
  
        for(int i = 0; i < lineCount; i++)
        {
            if(i < arrayLines.Count)
            {
                // The template is reused as the first line, and lines from an earlier call as the
                // later ones; only lines still missing are cloned.
                tx = arrayLines[i];
            }
            else
            {
                tx = Instantiate<Transform>(first, Container_Lines);
                arrayLines.Add(tx);
            }

            // Line i sits at px * (i + 1); with rate 0.25 and totalWidth 2 the lines sit at 0.5,
            // 1.0 and 1.5.
            tx.localPosition = new Vector2(px * (i+1), 0);
            tx.gameObject.SetActive(true);
        }
    }

    public void Activate()
    {
        active = true;
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        active = false;
        this.gameObject.SetActive(false);
    }

    public void FillHealth(float health, float fillRate)
    {
        healthMax = health;
        healthValue = health;
        this.fillRate = fillRate;
        float rate = healthValue / healthMax;
        Progress_Main.size = new Vector2(totalWidth * rate, 0.27f);
        CreateLines(4);
    }

    public bool SubtractHealth(float health)
    {
        // A hit that takes all the remaining health is refused and changes nothing.
        if(healthValue <= health)
        {
            return false;
        }

        healthValue -= health;
        float rate = healthValue / healthMax;
        Progress_Main.size = new Vector2(totalWidth * rate, 0.27f);
        return true;
    }

    public void EnterFrame()
    {
        // An inactive bar does not refill.
        if(!active)
        {
            return;
        }

        healthValue += fillRate * Time.deltaTime;
        // Clamps the refill at the maximum.
        if(healthMax < healthValue)
        {
            healthValue = healthMax;
        }
        float rate = healthValue / healthMax;
        Progress_Main.size = new Vector2(totalWidth * rate, 0.27f);
    }
}
