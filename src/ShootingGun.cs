/*
 * Gun item that spawns a bullet for each shot and shows or hides the player's hand model.
 */
using UnityEngine;
using RPGFormula;

public class ShootingGun : ShootingItem
{
    [Header("GunSetting")]
    public Transform firePosition;
    public Transform redDotPosition;
    public ShootingBullet bullet;

    [Header("Hand")]
    public Transform hand;

    public ShootingPropertyValue power = new ShootingPropertyValue();
    [Header("AudioSetting")]
    public Cyvotor_AudioSetting loadBulletAudio=new Cyvotor_AudioSetting();
    public Cyvotor_AudioSetting toAimAudio=new Cyvotor_AudioSetting();
    public Cyvotor_AudioSetting fireAudio=new Cyvotor_AudioSetting();
    public ShootingBullet Fire(FireData fireData)
    {
        if (fireData==null)
        {
            return null;
        }
        // Each shot gets its own copy at the scene root, so the bullet does not follow the gun's
        // later movement.
        var newBullet = GameObject.Instantiate(bullet.gameObject, null);
        var thisBullet = newBullet.GetComponent<ShootingBullet>();
        thisBullet.transform.position = fireData.firePosition;
        // Points the bullet at the first target position before its first leg starts.
        thisBullet.transform.LookAt(fireData.targetPositions[0]);
        thisBullet.Fire(fireData);
        Cyvotor_AudioManager.inter.Play(fireAudio);
        return thisBullet;
    }
    
    public void HideHand()
    {
        hand.gameObject.SetActive(false);
    }

    public void ShowHand()
    {
        hand.gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs whenever this object's children change, passing it and layer 8 to
    /// Cyvotor_Tools.SetLayer.
    /// </summary>
    void OnTransformChildrenChanged()
    {
        Cyvotor_Tools.SetLayer(gameObject, 8);
    }
}
