// The battle type is defined once, as DataType.BattleType; the game also names it BattleType.
global using BattleType = DataType.BattleType;
