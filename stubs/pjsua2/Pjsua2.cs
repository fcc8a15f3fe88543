namespace pjsip { }
