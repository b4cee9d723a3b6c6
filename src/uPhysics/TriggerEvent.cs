namespace uPhysics {
    public enum TriggerEvent {
        Enter,
        Stay,
        Leave
    }

    /// <summary>
    /// What a trigger tests against: the other shape itself, or only its center or its position.
    /// </summary>
    public enum TriggerMode {
        Bounds,
        Center,
        Position
    }

    /// <summary>
    /// Which colliders a trigger reports: Normal ignores other triggers, Trigger reports only
    /// triggers, Both reports all.
    /// </summary>
    public enum RecognitionMode {
        Normal,
        Trigger,
        Both
    }
}
