/*
 * Slides a GUI element in from the left and back out. SlideIn records the resting local position
 * once, starts an inactive element slideDist to the left, and clears the offset; SlideOut sets a
 * leftward offset. Update moves x and y toward the goal at slideSpeed units per second, except
 * while paused, and deactivates the element when a slide-out finishes.
 */
using UnityEngine;

public class SlideInGUIItem : MonoBehaviour {
  public float slideSpeed = 1000;
  public float slideDist = 1000;

  protected Vector3 basePos;
  protected bool baseSet = false;
  protected Vector3 hideModifier = Vector3.zero;

  public virtual void SlideIn() {
    if (!baseSet ) {
      basePos = transform.localPosition;
      baseSet = true;
    }
    if (!gameObject.activeSelf) {
      gameObject.SetActive(true);
      transform.localPosition = basePos + Vector3.left * slideDist;
    }
    hideModifier = Vector3.zero;
  }

  public virtual void hide() {
    gameObject.SetActive( false );
  }

  public virtual void SlideOut() {
    hideModifier = Vector3.left * slideDist;
  }

  protected virtual void Update() {
    if (GameData.gameState == GameState.PAUSED) return;
    Vector3 goal = basePos + hideModifier;
    if (transform.localPosition != goal) {
      // z jumps straight to the goal; only x and y are animated.
      transform.localPosition = new Vector3(Mathf.MoveTowards(transform.localPosition.x, goal.x, slideSpeed * Time.deltaTime),
                                            Mathf.MoveTowards(transform.localPosition.y, goal.y, slideSpeed * Time.deltaTime),
                                            goal.z);
      if (transform.localPosition == goal && hideModifier != Vector3.zero) {
        hide();
      }
    }
  }
}
