/*
 * Base behaviour that caches its Transform, GameObject and Rigidbody after first access. While no
 * Rigidbody is found, the getter calls GetComponent again on every read.
 */
using UnityEngine;

public class JackMonoBehaviour : MonoBehaviour
{
    Transform thisTransform_;
    GameObject thisGameObject_;
    Rigidbody thisRb_;

    public Transform thisTransform    { get { if (thisTransform_ == null) thisTransform_ = transform; return thisTransform_; } }
    public GameObject thisGameObject  { get { if (thisGameObject_ == null) thisGameObject_ = gameObject; return thisGameObject_; } }
    public Rigidbody thisRb           { get { if (thisRb_ == null) thisRb_ = GetComponent<Rigidbody>(); return thisRb_; } }
}
