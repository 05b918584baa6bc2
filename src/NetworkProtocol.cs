// Client-to-server command id of the soul task refresh request; like CommandID's, an id the code gives nowhere, numbered on from the others above 20000.
public enum NetworkProtocol
{
    TCP_QT_UPTASK6 = 20718
}
