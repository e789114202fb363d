/*
 * Turns drags on this object's sprite into horizontal movement of a menu panel. Each drag step
 * moves the panel by the sprite's offset and then recenters the sprite, while drag start and end
 * toggle Game.instance.firstPress.
 */
using UnityEngine;

public class MenuDrag : MonoBehaviour
{
    public bool isEnabled = true;

    int maxRow;

    GameObject player;
    float xOffset;
    OTSprite sprite;

    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<OTSprite>();
        sprite.dragAlpha = 0;
        sprite.draggable = true;
        sprite.onDragging = new OTObject.ObjectDelegate(Dragging);
        sprite.onDragEnd = new OTObject.ObjectDelegate(DragEnd);
        sprite.onDragStart = new OTObject.ObjectDelegate(DragStart);
        sprite.registerInput = true;
        // The panel lookup runs 0.05 seconds after Start rather than immediately.
        Invoke("Awaken", .05f);
    }
	
    void Awaken()
    {
        player = Game.instance.mInterfaces[13].transform.Find("Lightboard/Woodenboard/MainMenu/MenuPanel").gameObject;
    }

    void Dragging(OTObject owner)
    {
        if (player != null)
        {
            // The sprite is recentered after every step, so its x is the movement since the last
            // step: at x = 4, the panel moves 4 units.
            player.transform.Translate(sprite.position.x, 0, 0);
        }
        sprite.position = Vector2.zero;
    }
    void DragEnd(OTObject owner)
    {
        Game.instance.firstPress = false;
        // Places the sprite at the panel's current x when the drag ends.
        sprite.position = new Vector3(player.transform.position.x, -35f, -170);
    }
    void DragStart(OTObject owner)
    {
        Game.instance.firstPress = true;
        sprite.position = Vector2.zero;
        isEnabled = false;
    }
}
