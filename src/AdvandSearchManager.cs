/*
 * Empty singleton manager for advance search, with no state or methods.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;
using Sfs2X.Requests;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class AdvandSearchManager : ManagerSingleton<AdvandSearchManager>
{
    public AdvandSearchManager()
    {
    }
}
