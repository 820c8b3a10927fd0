/*
 * Argument-free signal that carries its prize type and amount in public fields instead of dispatch
 * arguments.
 */
using JellyTools;
using PirateKings.Input;
using strange.extensions.signal.impl;

public class UpdateIncetiveRewardSignal : Signal
{

  public ChestsTriggerController.ChestPrizeType PrizeType;
  public long Amount;
}
