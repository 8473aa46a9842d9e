// Stand-in for the ES2 save library (owner: runtime).
public class ES2 { }
public class ES2Writer { }
public class ES2Reader { }
public class ES2Data { }
