using UnityEngine;

/// <summary>
/// Resets the Animator to its first clip on disable, so re-enabling starts the animation from frame
/// zero.
/// </summary>
public class ActiveRePlayAnim : MonoBehaviour
{

    public Animator _animator;
    public string first_animationName;

    // 生命周期函数
    void Start()
    {
        _animator = GetComponent<Animator>();
        // With no clip playing on layer 0 at Start, no name is stored and OnDisable finds no state
        // to reset to.
        AnimatorClipInfo[] clipInfo = _animator.GetCurrentAnimatorClipInfo(0);
        if (clipInfo.Length > 0)
            first_animationName = clipInfo[0].clip.name;

    }

    // 当物体被启用时调用
    private void OnEnable()
    {

    }

    // 因为停用时的第一帧是没有更新动画的，
    // 所以在启用时的第一次循环播放动画是走的下面重置动画的函数，导致停用时的持续帧数变多
    private void OnDisable()
    {
        if (_animator != null)
        {
            _animator.Play(first_animationName, 0, 0);
            // Update(0) applies the reset pose at once rather than on the next evaluated frame.
            _animator.Update(0);
        }
    }

    void Update()
    {
       
    }
}
