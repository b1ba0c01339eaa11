/*
 * Reads touch input and moves the human striker and, in two-player mode, the Aiscript striker too.
 * Each touch is converted to a world point. At y of 0 or below it moves this striker; above 0 it
 * moves the other striker, but only when "playear" is 2. The point is clamped to the area of the
 * striker being moved. Nothing moves until allowtomove is set by a level choice. While the puck
 * touches a border and rests against this striker, the striker pushes it.
 */
using UnityEngine;

public class moveplayear : MonoBehaviour 
{
   private bool canmove = false;
   private bool canmove1 = false;
	Rigidbody rb;
	public Transform boundryholder;
	boundry playearboundry;
	boundry playear2boundry;
    public Strikerhundle s1;
    public Aiscript a1;
    public GameObject puck;
    public bool leftmove, rightmove;
    public Transform playear2boundryholder;
    public GameObject playear2;
	public Vector3 stopposition;
	public bool allowtomove = false;
	Vector2 position;
	public int count=0;
	public int count1=0;
	public Vector2 player1size;
	public Vector2 player2size;

	public static moveplayear Instance;


	// Use this for initialization
	void Start () {
        Instance = this;
        // Requests a frame rate of 100 so touches are read more often.
        Application.targetFrameRate = 100;
		rb = gameObject.GetComponent<Rigidbody>();
		playearboundry = new boundry(boundryholder.transform.GetChild(0).position.y,boundryholder.transform.GetChild(1).position.y,GameObject.Find("player1_left_boundry").transform.position.x,GameObject.Find("player1_right_boundry").transform.position.x);
		playear2boundry = new boundry(playear2boundryholder.transform.GetChild(0).position.y,playear2boundryholder.transform.GetChild(1).position.y,GameObject.Find("player2_left_boundry").transform.position.x,GameObject.Find("player2_right_boundry").transform.position.x);
        // Both highlights start hidden and are shown only while a finger is down on that half.
        transform.GetChild(1).gameObject.SetActive(false);
        playear2.transform.GetChild(1).gameObject.SetActive(false);
		player1size = gameObject.GetComponent<MeshRenderer>().bounds.extents;
		player2size = playear2.GetComponent<MeshRenderer>().bounds.extents;
	}
	// Update is called once per frame
	void Update () {
		if(allowtomove){
			if(Input.touchCount >0)
			{
				for (int i = 0; i < Input.touchCount; i++) 
				{
					Touch touch =Input.GetTouch(i);
					if(touch.phase == TouchPhase.Began)
					{
						// Camera.main turns the screen point into a world point; the conversion to
						// Vector2 drops z.
						Vector2 position = Camera.main.ScreenToWorldPoint(touch.position);
						if(position.y > 0)
						{
							// count and count1 make sure each striker's child highlight is
							// switched on only once per touch. TouchPhase.Ended on the same half
							// turns it off.
							if(PlayerPrefs.GetInt("playear", 1) == 2 && count==0)
							{
                                playear2.transform.GetChild(1).gameObject.SetActive(true);
                                count = 1;
							}
							if(PlayerPrefs.GetInt("playear", 1) == 2)
							{
								Vector2 positions = new Vector2(Mathf.Clamp(position.x,playear2boundry.Left,playear2boundry.Right),Mathf.Clamp(position.y,playear2boundry.Down,playear2boundry.Up));
								// The clamped point is applied to the Aiscript rigidbody, so the
								// second player moves that striker directly.
								a1.rb.MovePosition(positions);
							}
						}
						else
						{
							if(count1 == 0)
							{
                                count1 = 1;
							    transform.GetChild(1).gameObject.SetActive(true);
							}
							Vector2 positions = new Vector2(Mathf.Clamp(position.x,playearboundry.Left,playearboundry.Right),Mathf.Clamp(position.y,playearboundry.Down,playearboundry.Up));
							rb.MovePosition(positions);
						}
					}
					// Moves repeat the same clamping as Began, without changing the highlights.
					if(touch.phase == TouchPhase.Moved)
					{
						Vector2 position = Camera.main.ScreenToWorldPoint(touch.position);
						if(position.y > 0)
						{
							if(PlayerPrefs.GetInt("playear", 1) == 2)
							{
								Vector2 positions = new Vector2(Mathf.Clamp(position.x,playear2boundry.Left,playear2boundry.Right),Mathf.Clamp(position.y,playear2boundry.Down,playear2boundry.Up));
								a1.rb.MovePosition(positions);
							}
						}
						else
						{
							Vector2 positions = new Vector2(Mathf.Clamp(position.x,playearboundry.Left,playearboundry.Right),Mathf.Clamp(position.y,playearboundry.Down,playearboundry.Up));
							rb.MovePosition(positions);
						}
					}
					if(touch.phase == TouchPhase.Ended)
					{
						// Only the highlight of the half where the finger lifts is switched off.
						Vector2 position = Camera.main.ScreenToWorldPoint(touch.position);
						if(count == 1 && position.y > 0)
						{
							count = 0;
							playear2.transform.GetChild(1).gameObject.SetActive(false);
						}
						if(count1 == 1 && position.y <= 0)
						{
							count1 = 0;
							transform.GetChild(1).gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

    void OnCollisionStay(Collision other)
    {
        if(other.gameObject.tag == "dice" && s1.bordertouch)
        {
            // Pushes only when the striker is above the puck.
            if(transform.position.y > puck.transform.position.y )
            {
                if(s1.left)
                {
                    // The force is the striker's world position times 50, so its direction depends
                    // on where the striker stands relative to the origin. For example, (0.5, -2,
                    // 0) gives (25, -100, 0). The left and right cases apply the same force.
                    puck.GetComponent<Rigidbody>().AddForce(transform.position*50);
                }
                if(s1.right)
                {
                    puck.GetComponent<Rigidbody>().AddForce(transform.position*50);
                }
            }
        }
    }
}
