// The script functions and constants the game declares: none in this stand-in.
