/// <summary>
/// Two enums: which side a character is on, and die sizes.
/// </summary>
public enum CharacterType {Player, Enemy}

public enum DieSize {D4, D6, D8}
