public enum StringAction_t {
	
	NONE = 0,
	pickup,
	look,
	look1,
	look2,
	not_enough_to_drop,
	hint
}
