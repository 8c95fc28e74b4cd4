<ActionStart()> _
Public Sub Start()
{Contents}
End Sub
