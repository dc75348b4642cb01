/*
 * Returns the object named in transferTo, falling back to this GameObject and storing that
 * fallback.
 */
using UnityEngine;
public class TransferTo: MonoBehaviour
{
    public GameObject transferTo;

    public GameObject GetTransferObject()
    {
        if (transferTo == null){
            transferTo = gameObject;
        }

        return transferTo;
    }
}
