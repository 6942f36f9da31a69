/// <summary>
/// Places a shared ship at a start pose when its clip begins and keeps sending a target speed to
/// speedCtrl while the clip runs. ShipSpawner hands the ship in once through SetShipComp. Until a
/// ship is set, StartCinema does nothing past the base call. When DisableShipAtFilmEnd is set, the
/// ship is hidden as the clip ends.
/// </summary>
public class ShipPlayer : CinemaPlayer {
    public bool UseThisPos;
    public UnityEngine.Vector3 StartPos;
    public bool UseThisDirection;
    public float RotY;
    public bool UseSpeed;
    public float speed;
    public bool DisableShipAtFilmEnd;
    public SpeedControl speedCtrl;
    [UnityEngine.SerializeField] private Wars_ShipLocalValue _ship;
    /// <summary>
    /// The first ship assigned sticks, and later calls are ignored. If this object is already
    /// active, the clip starts at once so a late-arriving ship is still placed.
    /// </summary>
    public void SetShipComp(Wars_ShipLocalValue ship) {
        if (_ship == null) {
            _ship = ship;
            if (gameObject.activeInHierarchy) {
                StartCinema();
            }
        }
    }
    public Wars_ShipLocalValue GetShipComp() {
        return _ship;
    }
    private void Start() {
    }
    private void OnEnable() {
        ResetCinema();
    }
    private void Update() {
        CheckPlay();
    }
    public override void StartCinema() {
        base.StartCinema();
        if (_ship == null) {
            return;
        }
        // The ship is inactive while ChangeShipPosition moves it and is switched back on
        // afterwards.
        if (_ship.gameObject.activeSelf) {
            _ship.gameObject.SetActive(false);
        }
        if (UseThisPos) {
            StartPos = transform.position;
        }
        if (UseThisDirection) {
            RotY = transform.eulerAngles.y;
        }
        _ship.shipManager.ChangeShipPosition(StartPos, RotY);
        if (!_ship.gameObject.activeSelf) {
            _ship.gameObject.SetActive(true);
        }
        // A ship named "DD1" is flagged as both player and owner.
        if (_ship.gameObject.name == "DD1") {
            _ship.isPlayer = true;
            _ship.isOwner = true;
        }
        // speed reaches ChangeShipSpeed only when UseSpeed is set. speedCtrl receives it
        // regardless, here and again each frame in ProcessCinema.
        if (UseSpeed) {
            _ship.shipManager.ChangeShipSpeed(speed);
        }
        if (speedCtrl != null) {
            speedCtrl.SetTargetSpeed(speed);
        }
    }
    public override void EndCinema() {
        if (DisableShipAtFilmEnd && _ship != null) {
            _ship.gameObject.SetActive(false);
        }
        base.EndCinema();
    }
    public override void ProcessCinema() {
        if (speedCtrl != null) {
            speedCtrl.SetTargetSpeed(speed);
        }
    }
    public override void ResetCinema() {
    }
}
