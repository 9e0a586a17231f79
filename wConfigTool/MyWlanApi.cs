/*
 * Declares the InvokeForm callback type and two plain data structs: AdapterInfo describes a
 * network adapter, and DevInfo holds a found device's status, addresses, readings and identity
 * strings.
 */
using System.Windows.Forms;
using ManagedWifi;

namespace wConfigTool
{
    public delegate void InvokeForm(object o); 
}

struct AdapterInfo
{
    public int index;
    public string IP;
    public string Id;
    public bool isWireless;
};

public struct DevInfo
{
    public byte DevStatus;
    public byte IpType;
    public byte IPVersion;
    public byte AssociateType; 
    /// <summary>
    /// Mac is an array, so copying a DevInfo shares one byte buffer between the copies.
    /// </summary>
    public byte[] Mac;
    public uint Ip;
    public uint Getway;
    public uint ControlIp;

    public int U;
    public int I;
    public int P;
    public byte Status;
    public byte RssiVal;
    public string DevName;
    public string SoftVersion;
    public string HardVersion;
    public string SerialNum;
    public string DevType;
    public string FindTime;
    public string HardType;
    public string ComplieTime;
};
