/*
 * Drives the tutorial hand's animation through four animator bools, Step1 to Step4. Each StepN
 * method clears the bool for the previous step and sets the next one, and HideSteps clears all
 * four.
 */
using UnityEngine;

public class TutorialHand : MonoBehaviour
{
    private Animator _animator;

    public void Start()
    {
        _animator = GetComponent<Animator>();
    }

    public void Update()
    {

    }

    public void HideSteps()
    {
        _animator.SetBool("Step1",false);
        _animator.SetBool("Step2",false);
        _animator.SetBool("Step3",false);
        _animator.SetBool("Step4",false);
    }

    public void Step1()
    {
        _animator.SetBool("Step1",true);
    }

    public void Step2()
    {
        _animator.SetBool("Step1",false);
        _animator.SetBool("Step2",true);
    }

    public void Step3()
    {
        _animator.SetBool("Step2",false);
        _animator.SetBool("Step3",true);
    }

    /// <summary>
    /// Method numbers and bool names differ from here on: Step4 goes back to the Step2 bool, Step5
    /// sets Step4, and Step6 returns to Step1.
    /// </summary>
    public void Step4()
    {
        _animator.SetBool("Step3",false);
        _animator.SetBool("Step2",true);
    }

    public void Step5()
    {
        _animator.SetBool("Step2",false);
        _animator.SetBool("Step4",true);
    }

    public void Step6()
    {
        _animator.SetBool("Step4",false);
        _animator.SetBool("Step1",true);
    }
}
