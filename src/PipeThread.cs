using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

public class PipeThread
{
    public String pipeName;
    public Type callBackClass;
    public bool started = true;

    public PipeThread(String pipeName, Type callBackClass)
    {
        this.pipeName = pipeName;
        this.callBackClass = callBackClass;
    }

    public void ListenPipe()
    {
        try
        {
            using (ServiceHost host = new ServiceHost(callBackClass,
            new Uri("net.pipe://localhost/VelritoFilingAssistant")))
            {
                host.AddServiceEndpoint(typeof(IRemoteCaller), new NetNamedPipeBinding(), pipeName);

                host.Open();

                while (started)
                {
                    Thread.Sleep(100);
                }
            }
        }
        catch(AddressAlreadyInUseException) {
            MessageBox.Show("Der Ablageassistent ist bereits gestartet, beende...");
            Application.Exit();
        }
        catch(Exception ex) {
            MessageBox.Show(ex.Message);
        }
        
    }
}
