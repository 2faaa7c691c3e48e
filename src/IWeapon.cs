/*
 * Base for player weapons. Awake calls OnCreate; Bind stores the weapon data and mount transforms,
 * finds the Dummy_Shot child and then calls OnBind; Select, Deselect, Destroy and Process forward
 * to virtual hooks that subclasses override. Process advances m_last_shot_time before OnProcess,
 * so subclasses compare it against their tick and reset it to zero when they fire.
 */
using UnityEngine;

public class IWeapon : MonoBehaviour
{
    protected INST.Weapon m_weapon;

    protected Transform m_dummy_forward;
    protected Transform m_dummy_upper;
    protected Transform m_dummy_shot;

    /// <summary>
    /// Seconds since the last shot; only Process increases it.
    /// </summary>
    protected float m_last_shot_time;
    protected Vector3 m_direction = Vector3.forward;
    protected Quaternion m_rot = Quaternion.identity;

    void Awake()
    {
        OnCreate();
    }

    /// <summary>
    /// These defaults describe a weapon with no casting or reload state.
    /// </summary>
    public virtual float GetCastingRatio()
    {
        return 0f;
    }

    public virtual bool IsReloading()
    {
        return false;
    }

    public virtual string GetCastingTitle()
    {
        return string.Empty;
    }

    public void Bind(INST.Weapon weapon, Transform dummy_forward, Transform dummy_upper)
    {
        m_weapon = weapon;

        m_dummy_forward = dummy_forward;
        m_dummy_upper = dummy_upper;
        m_dummy_shot = transform.FindChild("Dummy_Shot");

        OnBind();
    }

    public void Destroy()
    {
        OnDestroy();
    }

    public void Process(float deltaTime)
    {
        m_last_shot_time += deltaTime;
        OnProcess(deltaTime);

    }

    public void Select()
    {
        OnSelect();
    }

    public void Deselect()
    {
        OnDeselect();
    }

    public void SetDirection(Vector3 direction)
    {
        m_direction = direction;
        // Subclasses apply m_rot as the weapon's local rotation, so direction and rotation are set
        // together here.
        m_rot = Quaternion.LookRotation(m_direction);
    }

    protected virtual void OnCreate()
    {
    }

    protected virtual void OnDestroy()
    {

    }

    protected virtual void OnBind()
    {

    }

    protected virtual void OnSelect()
    {

    }

    protected virtual void OnDeselect()
    {

    }

    public virtual void OnPress(Vector3 direction, float deltaTime)
    {

    }

    public virtual void OnPressEnd()
    {

    }

    protected virtual void OnProcess(float deltaTime)
    {

    }

}
