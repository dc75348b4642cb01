/*
 * Drives the code-lock panel. Each digit press is added to a rolling buffer of recent digits,
 * plays the key sound, and is checked against every CodeLock combination. On the first match,
 * CodeLock is told, that combination's indicator animates, and the buffer is cleared. While the
 * panel is shown, game time is frozen with Time.timeScale 0, and hiding it sets the scale back to
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class CodeLockUi : ViewItemBehaviour
{
    public static CodeLockUi inst;

    [System.Serializable]
    public class Indicator
    {
        public Animator anim;
        /// <summary>
        /// A positive state fires "bec" when animated and "pos" otherwise; a negative state always
        /// fires "neg", whatever animate says.
        /// </summary>
        public void SetPositive(bool isPositive, bool animate = false)
        {
            if (isPositive)
            {
                if (animate)
                {
                    anim.SetTrigger("bec");
                }
                else
                {
                    anim.SetTrigger("pos");
                }
            }
            else
            {
                anim.SetTrigger("neg");
            }
        }
    }
    public List<Indicator> indicators;

    List<int> last = new List<int>(CodeLock.CombLength);


    public AudioSource keySound;

    void ClearLast()
    {
        last = new List<int>(CodeLock.CombLength);
    }

    void AddDigitToLast(int digit)
    {
        // Once the buffer holds CombLength digits, it is cut to its last 3 before the new digit
        // goes in. For example, with 4 digits held, 1 is removed and the new digit makes 4 again.
        if (last.Count >= CodeLock.CombLength) {
            int removeNum = last.Count - 3;  //Делаем хвост размера 3
            last.RemoveRange(0,removeNum); //Удаляем превыш элементы
        }
        last.Add(digit);
    }

    /// <summary>
    /// animate is the index of the one indicator to animate; -1 animates none. indicators needs at
    /// least CombCount entries.
    /// </summary>
    public void UpdateIndicators(int animate = -1)
    {
        for (int i = 0; i < CodeLock.CombCount; i++) {
            if (animate == i) {
                indicators[i].SetPositive(CodeLock.inst.combinations[i].isEntered, true);
            }
            else {
                indicators[i].SetPositive(CodeLock.inst.combinations[i].isEntered);
            }
        }
    }

    public override void OnReset()
    {
        inst = this;
    }

    public override void OnShow()
    {
        UpdateIndicators();
        Time.timeScale = 0;
    }

    public override void OnHide()
    {
        Time.timeScale = 1;
    }





    public void OnClick_Digit(int num)
    {
        AddDigitToLast(num);
        if (keySound.isPlaying) {
            keySound.Stop();
        }
        keySound.Play();
        for (int i = 0; i < CodeLock.CombCount; i++) {
            CodeLock.Combination com = CodeLock.inst.combinations[i];
            // Only the first matching combination counts per press. Clearing the buffer stops
            // those digits from also feeding a later match.
            if (com.IsMatchTo(last)) {
                CodeLock.inst.OnEnterTrueCombination(com);
                UpdateIndicators(i);
                ClearLast();
                break;
            }
        }
    }

    public void OnClick_Close()
    {
        ViewController.ShowViewItem("UI/InGame");
    }
}
