/*
 * Serializable records that pair an inventory item with its drop condition and action, and that
 * bundle two such records with a precondition.
 */
using System;

[Serializable]
public class AcceptInventoryData
{
    public Inventory_Items_t Item;
    public ConditionHelper WantsInventoryWhen;
    public ActionOnHelper InvDropAction;
}

[Serializable]
public class PreconditionAID
{
    public AcceptInventoryData precInventory;
    public AcceptInventoryData validInventory;
    public Precondition prec;
}
