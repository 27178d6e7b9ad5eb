using UnityEngine;
using DG.Tweening;


/// <summary>
/// Turns a press and release into a line whose rotated box collider the ball bounces off. Each line
/// costs one drawable line.
/// </summary>
public class DrawLine : MonoBehaviour
{ 
    //Only used to draw on screen at definite depth/distance from camera
    public float depth = 5.0f;
    Camera myCam;
    public Material lineMaterial;
    public float lineWidth;
    /// <summary>
    /// A null start point means no press was recorded, so a release without a matching press is
    /// ignored.
    /// </summary>
    Vector3? lineStartPoint;
    GameObject newlyDrawnLine;

    //To get Line Count on screen
    public UnityEngine.UI.Text linesText;

    void Start()
    {
        myCam = GetComponent<Camera>();

    }

    void Update()
    {
        // Lines can be drawn only after SlowStart, while unpaused, and with at least one line
        // left.
        if (BallScript.hasStarted)
        {
            //disables if game is paused or drawable lines are 0
            if (GameController.paused == false && BallScript.drawableLines >= 1)
            {
                //Player clicks left mouse button
                if (Input.GetMouseButtonDown(0))
                {
                    lineStartPoint = GetMouseCameraPoint();
                }
                //Player let go of left mouse button
                if (Input.GetMouseButtonUp(0))
                {
                    //Checks it startpoint where the player put his finger down is there
                    if (lineStartPoint == null)
                    {
                        return;
                    }

                    //Better for multiple platforms than input.touch
                    Vector3 lineEndPoint = GetMouseCameraPoint();

                    //A tap without a drag has no length or angle, so it draws nothing
                    if (lineEndPoint == lineStartPoint.Value)
                    {
                        lineStartPoint = null;
                        return;
                    }

                    //Start the draw line logic
                    GameObject newLine = new GameObject("newLine");
                    LineRenderer newLineComp = newLine.AddComponent<LineRenderer>();

                    newLineComp.material = lineMaterial;
                    newLineComp.SetPositions(new Vector3[] { lineStartPoint.Value, lineEndPoint });
                    newLineComp.startWidth = lineWidth;
                    newLineComp.endWidth = lineWidth;
                    newLineComp.numCapVertices = 10;
                    newLineComp.numCornerVertices = 10;

                    //Logic for immediate removal of lines
                    newLine.AddComponent<RemoveLine>();

                    //Create collider + boxCollider2D
                    GameObject collider = new GameObject("Collider");
                    BoxCollider2D c = collider.AddComponent<BoxCollider2D>();
                    // Parenting ties the collider's lifetime and placement to the line object.
                    c.transform.parent = newLineComp.transform;

                    //Determine collider size according to distance between the two points where player touched
                    float distance = Vector3.Distance(lineStartPoint.Value, lineEndPoint);
                    // The box is as long as the drawn line and 0.1 thick. For example, (0,0) to
                    // (3,4) gives 5 by 0.1.
                    c.size = new Vector3(distance, 0.1f, 1);

                    //Set the position of the collider between the points where player touched
                    Vector3 midPoint = (lineStartPoint.Value + lineEndPoint) / 2;
                    c.transform.position = midPoint;

                    //Calculate angle
                    float yAngle = Mathf.Abs(lineStartPoint.Value.y - lineEndPoint.y) / Mathf.Abs(lineStartPoint.Value.x - lineEndPoint.x);

                    // This is because arctan generates positive values around 0 - 90
                    if ((lineStartPoint.Value.y < lineEndPoint.y && lineStartPoint.Value.x > lineEndPoint.x) ||
                        (lineEndPoint.y < lineStartPoint.Value.y && lineEndPoint.x > lineStartPoint.Value.x))
                    {
                        // The slope |dy|/|dx| is always positive, so it is made negative when the
                        // line falls left to right. For example, (0,0) to (1,-1) gives -1, which
                        // is -45°. A vertical line divides by 0, which gives infinity, and Atan
                        // turns that into 90°.
                        yAngle = yAngle * -1;
                    }

                    //Arctan function in Unity - Pull angle effect
                    float angleInRadians = Mathf.Atan(yAngle);
                    float angleInDegrees = angleInRadians * Mathf.Rad2Deg;

                    //Rotate collider accordingly
                    c.transform.Rotate(0, 0, angleInDegrees);

                    //Subtract from draw line count
                    BallScript.drawableLines--;

                    //set drawline text in UI
                    linesText.text = "Lines: " + BallScript.drawableLines;

                    //Reset line start point
                    lineStartPoint = null;

                }
            }
        } else
        {
            return;
        }

        
    }

    

    Vector3 GetMouseCameraPoint()
    {
        Ray r = myCam.ScreenPointToRay(Input.mousePosition);
        // A point depth units along the click ray, so every line sits at the same distance from
        // the camera.
        return r.origin + r.direction * depth;
    }

}
