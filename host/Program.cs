// The start: plays Unity's part by loading the first scene and reading commands from standard input.
UnityEngine.Player.Run("GameInitLoading");
