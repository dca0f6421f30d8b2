/// <summary>
/// What a client is doing in the spa: just arrived (Default), waiting for its treatments
/// (Diagnose), on its way to a treatment room (Sending), in a treatment room (BeautyRoom), or
/// done with its treatments (Healed). Saved by name with the client.
/// </summary>
public enum CharacterStatus
{
    Default,
    Diagnose,
    Sending,
    BeautyRoom,
    Healed
}
