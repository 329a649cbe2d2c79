/*
 * Moves a dog toward a target transform, passing first through a list of intermediate waypoints,
 * and keeps it at the ground height found by a downward raycast repeated every 1.5 s. Update eases
 * the current speed toward a goal speed, moves and turns the dog, and consumes waypoints as they
 * are reached. freeze_animation and unfreeze_animation pause and resume it. activatedog plays the
 * bite, stops it, and after DeadHunter.action_dog_time seconds deactivatedog retires it; the
 * GameObject is hidden 3 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class dogControl : MonoBehaviour {
    /// <summary>
    /// Update eases actualspeed toward targetspeed at 0.5 per second, so a drop from 3 to 0 takes 6
    /// s.
    /// </summary>
    private float actualspeed = 3f, targetspeed = 3f;
    private Transform tr;
    public SphereCollider dogcollider;
    public Animation doganimation;
    public bool isActive, irse;
    public Transform initialpos, targetOfthePerson;
    private float old_targetspeed;
    public List<Transform> waypoints_intermedios;
    /// <summary>
    /// Holds the squared distance to the current goal as of the last active frame.
    /// </summary>
    private float sqrDist = 10f;
    //subida y bajada de suelo 
    private float posY;
    public LayerMask onlyRaycast;
    public Transform dog_raycast;


    // Use this for initialization
    void Start () {
        tr = this.transform;	
        doganimation.Play("run");
        InvokeRepeating("rayYaxis",1f,1.5f);
        // Called once directly so posY is set before the first repeated sample 1 s later.
        rayYaxis();
    }
	
	// Update is called once per frame
	void Update () {
        if (!isActive) return;
        // Also reached after arrival clears targetOfthePerson, so the dog stays still from then
        // on.
        if (targetOfthePerson == null ){
            targetspeed = 0f;
        return;
        }

        actualspeed = Mathf.MoveTowards(actualspeed ,targetspeed ,0.5f*Time.deltaTime);

        Vector3 target = new Vector3 (targetOfthePerson.position.x, tr.position.y, targetOfthePerson.position.z);
        //realiza calculo con waypoints
        if (waypoints_intermedios.Count>0)
        {
            // Waypoints are taken in list order; full 3D squared distance under 0.5 (about 0.71
            // units) removes the head.
            Vector3 relativePoint1 = waypoints_intermedios[0].position - tr.position;
            float newdist1 = relativePoint1.sqrMagnitude;
            sqrDist = newdist1;
            if (newdist1 < 0.5f)
            {
                waypoints_intermedios.RemoveAt(0);
                
            }
        }
        else{
            Vector3 relativePoint = (targetOfthePerson.position - tr.position);
            float newdist = relativePoint.sqrMagnitude;
            sqrDist = newdist;
            // 0.2 squared is about 0.45 units. This frame still moves toward the target computed
            // above; later frames stop at the null check.
            if (newdist < 0.2f){
                targetOfthePerson = null;
                targetspeed = 0f;
            }
        }

        // Re-read after a possible removal so the dog heads for the next waypoint in the same
        // frame.
        if (waypoints_intermedios.Count>0){
            target = new Vector3(waypoints_intermedios[0].position.x, tr.position.y, waypoints_intermedios[0].position.z);
        }
        target = new Vector3(target.x, posY, target.z);   
        tr.position = Vector3.MoveTowards(tr.position, target, Time.deltaTime * actualspeed * 1.0f);
        
        // If the dog is still more than 0.05 off the ground height, its Y drifts toward it at
        // Time.deltaTime per frame.
        if (Mathf.Abs(tr.position.y - posY) > 0.05f){
            tr.position = Vector3.Lerp(tr.position, new Vector3(tr.position.x, target.y,tr.position.z),Time.deltaTime*1f);
        }

        //gira  hacia la posicion
        Vector3 relativePos = target - tr.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        // Quaternion.Lerp clamps t to 1, so at the starting speed of 3 (t = 1.5) the dog faces the
        // goal at once; below speed 2 the turn is gradual.
        tr.rotation = Quaternion.Lerp(tr.rotation, rotation, actualspeed*0.5f);
	}

    public void freeze_animation () {
        if (doganimation) {
            // Kept so unfreeze can restore the run pace.
            old_targetspeed = targetspeed;
            actualspeed = 0;
            doganimation.Stop();
            isActive = false;
        }
    }

    public void unfreeze_animation(){
        if (doganimation) {
            targetspeed = old_targetspeed;
            // Set directly as well, so the dog resumes at full pace without easing up from 0.
            actualspeed = old_targetspeed;
            isActive = true;
            doganimation.Play();
        }
    }

    /// <summary>
    /// Starts or stops only the animation; speeds and isActive are left as they are.
    /// </summary>
    public void update_speed(bool activate){

        if (activate) doganimation.Play();
        else doganimation.Stop();
    }

    private void rayYaxis() {
        // Starts 1 unit above dog_raycast and casts straight down up to 100 units, hitting only
        // the onlyRaycast layers.
        Ray r = new Ray(dog_raycast.position + Vector3.up, -Vector3.up);
        RaycastHit hit = new RaycastHit();
        
        if (Physics.Raycast(r, out hit, 100f, onlyRaycast)) {
            Debug.DrawLine(r.origin, hit.point, Color.red);
            // Hits closer than 0.15 are ignored, and posY keeps its previous value.
            if (hit.distance > 0.15f) {
                posY = hit.point.y;
            }
        }
    }
    
    public void activatedog(){
        // isActive stays true, but both speeds are zeroed, so the dog holds position while biting.
        doganimation.Play("bite");
        Invoke("deactivatedog",DeadHunter.action_dog_time);
        targetspeed = 0f;
        actualspeed = 0f;
    }
    
    private void deactivatedog(){
        // Disables the collider, clears the waypoints and stops Update, so the dog no longer moves
        // or collides while idling before being hidden.
        dogcollider.enabled = false;
        irse = true;
        waypoints_intermedios.Clear();
        isActive = false;
        doganimation.Play("idle");
        doganimation.GetClip("idle").wrapMode = WrapMode.Once;
        Invoke("delete_dog2",3f);
        targetspeed = 0f;
        actualspeed = 0f;
    }
    private void delete_dog(){
        isActive = false;
        targetspeed = 0f;
        actualspeed = 0f;
        Invoke("delete_dog2",3f);
    }
    
    private void delete_dog2(){
        // Hides the object instead of destroying it.
        if (this.gameObject)
        this.gameObject.SetActive(false);
    }

}
