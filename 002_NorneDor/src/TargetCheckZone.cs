/// <summary>
/// A trigger zone the player ship must reach. On start it moves to DefaultPosOffset2 and shows its
/// secondary prompt. While active it places an arrow at its own screen position with a pulsing
/// alpha. When a collider whose parent is named "DD1" enters, it can stop the player ship, fires
/// the registered callbacks and ends its clip. Callbacks are merged into one multicast delegate
/// through the add and remove methods.
/// </summary>
public class TargetCheckZone : CinemaPlayer {
    public UnityEngine.Vector3 DefaultPosOffset2;
    public UnityEngine.RectTransform targetZonePrompt;
    public UnityEngine.GameObject targetZonePrompt2;
    private float flashTimer;
    /// <summary>
    /// dir is the sign of the alpha change and flips at the 0 and 1 bounds.
    /// </summary>
    private int dir = 1;
    /// <summary>
    /// isAllowed gates the pulsing and is reset to true on enable.
    /// </summary>
    private bool isAllowed = true;
    public System.Boolean NeedStopShip;
    public SpeedControl speedCtrl;
    public delegate void TargetZoneEnterDel();
    private TargetCheckZone.TargetZoneEnterDel _onZoneEnterHandler;
    private void OnEnable() {
        flashTimer = 0f;
        isAllowed = true;
        ResetCinema();
    }
    public override void StartCinema() {
        base.StartCinema();
        base.gameObject.SetActive(true);
        if (targetZonePrompt2 != null) {
            targetZonePrompt2.SetActive(true);
        }
        // The offset is written to localPosition, so the zone sits relative to its parent.
        UnityEngine.Vector3 a = new UnityEngine.Vector3(DefaultPosOffset2.x, DefaultPosOffset2.y, DefaultPosOffset2.z);
        base.transform.localPosition = a;
    }
    public override void EndCinema() {
        if (targetZonePrompt2 != null) {
            targetZonePrompt2.SetActive(false);
        }
        base.EndCinema();
    }
    public void AddZoneEnterCallback(TargetCheckZone.TargetZoneEnterDel func) {
        this._onZoneEnterHandler = (TargetCheckZone.TargetZoneEnterDel)System.Delegate.Combine(this._onZoneEnterHandler, func);
    }
    public void RemoveZoneEnterCallback(TargetCheckZone.TargetZoneEnterDel func) {
        this._onZoneEnterHandler = (TargetCheckZone.TargetZoneEnterDel)System.Delegate.Remove(this._onZoneEnterHandler, func);
    }
    private void Update() {
        CheckPlay();
    }
    private void LateUpdate() {
        ShowTargetZoneArrow();
    }
    private void ShowTargetZoneArrow() {
        // A z of zero or less means the point is behind the camera, so the arrow is hidden.
        UnityEngine.Vector3 vector = UnityEngine.Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
        if (vector.z > 0f) {
            targetZonePrompt.gameObject.SetActive(true);
        }
        else {
            targetZonePrompt.gameObject.SetActive(false);
        }
        if (targetZonePrompt.gameObject.activeSelf) {
            // The arrow's y is scaled by 1.3; for example, screen y 400 places it at 520.
            UnityEngine.Vector2 b = new UnityEngine.Vector2(vector.x, vector.y * 1.3f);
            targetZonePrompt.position = b;
            if (isAllowed) {
                // The alpha moves ten units per second, so one fade takes about 0.1 s. It can step
                // slightly past 0 or 1 before dir flips, for example 0.95 + 0.1 = 1.05.
                flashTimer += UnityEngine.Time.deltaTime * (float)dir * 10f;
                if (flashTimer >= 1f) {
                    dir = -1;
                }
                else if (flashTimer <= 0f) {
                    dir = 1;
                }
                UnityEngine.UI.Image component = targetZonePrompt.GetComponent<UnityEngine.UI.Image>();
                component.color = new UnityEngine.Color(component.color.r, component.color.g, component.color.b, flashTimer);
            }
        }
    }
    private void OnDisable() {
        if (targetZonePrompt == null) {
            return;
        }
        if (targetZonePrompt.gameObject.activeSelf) {
            targetZonePrompt.gameObject.SetActive(false);
        }
    }
    private void OnTriggerEnter(UnityEngine.Collider collider) {
        // Only an object whose parent is named "DD1", the name ShipPlayer treats as the player's
        // ship, triggers the zone.
        if (collider != null && collider.transform.parent.name == "DD1") {
            if (NeedStopShip) {
                // The speed change goes to NFLSceneManager.player, not to the colliding object.
                NFLSceneManager.player.shipManager.ChangeShipSpeed(0f);
                if (speedCtrl != null) {
                    speedCtrl.SetTargetSpeed(0f);
                }
            }
            if (_onZoneEnterHandler != null) {
                _onZoneEnterHandler();
            }
            // The clip ends after the callbacks have run.
            EndCinema();
        }
    }
}
