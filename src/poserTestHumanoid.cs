/*
 * Drives a humanoid pose directly from values set in the inspector. Each LateUpdate builds a pose
 * at the root transform from the muscles array and overwrites three consecutive muscles, starting
 * at index, with the three slider values. The pose is applied through a pose handler that is
 * created on first use and disposed when the object is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class poserTestHumanoid : MonoBehaviour
{
    HumanPoseHandler handler = null;
    public Transform root;
    
    public float[] muscles;
    bool playing = false;
    public int index;
    
    public float sliderValue1;
    public float sliderValue2;
    public float sliderValue3;
    HumanPose pose = new HumanPose();

    IEnumerator PoseHandling()
    {
        pose = new HumanPose();
        while (playing == true)
        {
            yield return false;
        }
    }
    
    void Start()
    {
        playing = true;
        // Until this runs, muscles holds whatever was serialized, and the copy in LateUpdate uses
        // that length.
        muscles = new float[92]; 
    }

    void OnDestroy()
    {
        // Disposing the handler releases it along with the object, and clearing playing ends the
        // pose coroutine's loop.
        playing = false;
        if (handler != null)
        {
            handler.Dispose();
        }
    }

    void LateUpdate()
    {
        var pose1 = new HumanPose();    	
        pose1.bodyPosition = root.position;
        pose1.bodyRotation = root.rotation;        
        // The pose array is sized to Unity's humanoid muscle count, and the stored muscles are
        // copied into its start.
        pose1.muscles = new float[HumanTrait.MuscleName.Length];        
        Array.Copy(muscles, pose1.muscles, muscles.Length);    
        if (handler == null)
        {
            // Built once from this object's Animator avatar and the root transform, so an Animator
            // with an avatar must be on the same object.
            handler = new HumanPoseHandler(GetComponent<Animator>().avatar, root);
        }        
                
        // index must be at least 0 and leave room for index+2 inside the muscle array.
        pose1.muscles[index] = sliderValue1;
        pose1.muscles[1 + index] =sliderValue2;
        pose1.muscles[2 + index] = sliderValue3;
        
        handler.SetHumanPose(ref pose1);

    }
}
