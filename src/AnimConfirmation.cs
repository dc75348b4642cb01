using UnityEngine;

/// <summary>
/// Animator state behaviour that forwards state enter and exit to an IAnimConfirmable component.
/// </summary>
public class AnimConfirmation : StateMachineBehaviour
{
    [System.Serializable]
    public class SendMessInfo
    {
        public string evName;
        public int argI;
        public float argF;
    }
    
    public SendMessInfo onEnter;
    public SendMessInfo onExit;

    // If the object has a TransferTo component, the AnimConfirmation event is sent to the object this component is pointing at
    private GameObject targetTransferTo;

    GameObject GetConfirmTarget(Animator animator) {
        // The target is resolved once and cached for this behaviour instance, redirected by
        // TransferTo when present.
        if (targetTransferTo == null)
        {
            targetTransferTo = animator.gameObject;
            TransferTo tt = targetTransferTo.GetComponent<TransferTo>();
            if(tt)
                targetTransferTo = tt.GetTransferObject();
        }
        return targetTransferTo;
    }

        
    /// <summary>
    /// An empty evName skips sending, so one of enter or exit can be left unused.
    /// </summary>
    public void SendMessageToTarget(GameObject target, SendMessInfo messInfo)
    {
        if (target && messInfo.evName != "")
        {
            IAnimConfirmable targetComp = null;
            var targets = target.GetComponents<MonoBehaviour>();
            // When several components implement IAnimConfirmable, the last one found receives the
            // message.
            foreach (var comp in targets)
            {
                if(comp is IAnimConfirmable confirmable)
                    targetComp = confirmable;
            }
            if (targetComp != null)
                targetComp.AnimConfirm(messInfo);
            else
                Debug.Log("TargetComp is null");
        }
    }

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var target = GetConfirmTarget(animator);
        SendMessageToTarget(target, onEnter);
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var target = GetConfirmTarget(animator);
        SendMessageToTarget(target, onExit);
    }
}
