/*
 * Moves a fired bullet along a chain of positions with a position tween, one leg per tween run.
 * Fire hooks OnFinishing to the tween's finish event and calls it once to start the first leg.
 * Each later call marks the target just reached and starts the next leg, until the last target is
 * reached, when GameController is told the shot is done and the bullet removes itself.
 */
using System;
using RPGFormula;
using UnityEngine;

public class ShootingBullet : ShootingItem
{
    [Header("BulletSetting")]
    private Cyvotor_PositionTween tween;
    private FireData currentFireData;
    private bool _isHit;

    public bool isHit
    {
        get
        {
            return _isHit;
        }
    }
    [Header("AudioSetting")]
    public Cyvotor_AudioSetting hitAudio;
    public Cyvotor_AudioSetting flyAudio;

    [Header("EffectSetting")] 
    public GameObject flyEffect;
    void Start()
    {
        tween = GetComponent<Cyvotor_PositionTween>();
    }

    private int hitID;
    public ShootingPropertyValue windResistance=new ShootingPropertyValue();
    public void Fire(FireData fireData)
    {
        hitID = 0;
        if (tween==null)
        {
            // Fire can run right after the bullet is instantiated, before Start has cached the
            // tween, so it is fetched here too.
            tween = gameObject.GetComponent<Cyvotor_PositionTween>();
        }
        tween.AddOnFinished(OnFinishing);
        currentFireData = fireData;
        OnFinishing();
        if (flyEffect!=null)
        {
            Instantiate(flyEffect,transform);
        }
        Cyvotor_AudioManager.inter.Play(flyAudio);
    }

    void OnFinishing()
    {
        var fromPos=Vector3.zero;
        var toPos=Vector3.zero;
        // Example with two targets: call 0 flies from the muzzle to position 0, call 1 flies from
        // 0 to 1 and marks target 0, and call 2 marks target 1 and finishes.
        if (hitID==0)
        {
            fromPos = currentFireData.firePosition;
            toPos = currentFireData.targetPositions[0];
            BulletMove(fromPos,toPos);
        }
        else
        {
            if (hitID < currentFireData.targets.Count)
            {
                fromPos = currentFireData.targetPositions[hitID - 1];
                toPos = currentFireData.targetPositions[hitID];
                BulletMove(fromPos, toPos);
                var target = currentFireData.targets[hitID-1];
                ShowBulletHoles(target,fromPos);
            }
            else
            {
                fromPos = currentFireData.targetPositions[hitID - 1];
                // With no targets, the single leg ends here without any hole.
                if (currentFireData.targets.Count>0)
                {
                    var target = currentFireData.targets[hitID-1];
                    ShowBulletHoles(target,fromPos);
                }
                GameController.instance.Fired(currentFireData);
                _isHit = true;
                gameObject.SetActive(false);
                Destroy(gameObject,1);
            }
        }
        hitID++;
    }

    void ShowBulletHoles(ShootingTarget thisTarget,Vector3 hitPosition)
    {
        if (thisTarget!=null)
        {
            thisTarget.BulletHit(hitPosition);
        }
    }
    void BulletMove(Vector3 fromPos,Vector3 toPos)
    {
        tween.fromVector = fromPos;
        tween.toVector = toPos;
        var distance = Vector3.Distance(fromPos, toPos);
        // Keeps the speed constant: a 35-unit leg gets an animation time of 0.5.
        tween.animationTime = distance / 70;
        tween.Play();
    }
}
